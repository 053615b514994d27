/*
 * Builds and holds the setup for one automatic calibration run of a printer against a cali
 * container binding, and serves that setup to a wizard through three interfaces. The static Create
 * builds the instance and runs Init. Init resolves the connection data, the container detail for
 * the printer's internal measurement device, the input and output profile paths, the thresholds,
 * the starting profile, and the print, maintenance, pre-check and pre-linearization step objects.
 * The first failure returns an error result and no instance. After Init, its fields are read
 * through the explicit interface properties. The class is also its own finalization step: it
 * copies the final profile to the computed output path and writes the results into the printer
 * calibration record loaded during Init, while Dispose deletes the temporary profiles.
 */
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.CaliWizardTools;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.DeviceCalibration;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.MeasureStep;
using QUARORIO.Printers;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.XmlClasses.PrinterCali;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace QUARORIO.CP.AutoCaliWizard
{
    [Log("AutoCaliWizard")]
    class AutoCaliProcess : TraceBase<AutoCaliProcess>, 
                            IAutoCaliProcess, 
                            IAutoCaliWizardDisplayParams, 
                            IAutoCaliFinalizationStep
    {
        #region private attributes
        /// <summary>
        /// Inclusive bounds for the pre-check threshold read from printer maintenance settings.
        /// ValidateAutoCaliPreCheck fails on values outside 0.1 to 4.0, so 4.5 fails while 4.0 and
        /// 0.1 both pass.
        /// </summary>
        private const double MAX_AUTOCALI_PRECHECK = 4.0;
        private const double MIN_AUTOCALI_PRECHECK = 0.1;

        private PrinterBase _printer;
        /// <summary>
        /// Supplies the cali set name, the ID and the parent container, whose details and
        /// calibration rules Init reads.
        /// </summary>
        private CaliContainer.Binding _caliContainerBinding;
        /// <summary>
        /// Filled in Init from the printer media. It is part of the generated output file name and
        /// is shown as the media name.
        /// </summary>
        private string _paperTypeDisplayName;
        /// <summary>
        /// Holds the IP address for TCP/IP printers or the device name for USB printers, as set by
        /// Init for display.
        /// </summary>
        private string _printerConnectionData;
        /// <summary>
        /// Deserialized printer calibration record. Only the entry at index 0 is read or changed.
        /// GetPrinterCaliXml loads it during Init and WriteCalibrationToDB writes it back, so
        /// finalization depends on a successful Init.
        /// </summary>
        private PrinterCalibrations _printerCaliXmlClass = null;
        /// <summary>
        /// Temporary pre-linearization profile. It is created only when a pre-linearization type is
        /// required, and Dispose deletes it.
        /// </summary>
        private IProfile _preLinProfile;
        /// <summary>
        /// Starting calibration profile built by Init. It is exposed as StartProfile and deleted in
        /// Dispose.
        /// </summary>
        private IProfile _caliProfile;
        /// <summary>
        /// Target path built by GetProfileNames. WriteCalibrationToDB copies the final profile here
        /// and stores this path in the record.
        /// </summary>
        private string _outputProfile = string.Empty;
        /// <summary>
        /// Starts at 5, and Init replaces it with the printer's MaxCaliIterations.
        /// </summary>
        private int _maxIterationCount = 5;

        private IAutoCaliPrintStep _printStep;
        private IAutoCaliPreCheckStep _preCheckStep;
        private IAutoCaliPreLinearizationStep _preLinearizationStep;
        private IAutoCaliMaintenanceStep _maintenanceStep;

        private ICPSystem _system;

        /// <summary>
        /// Limits keyed by names such as "CaliWizardAverageDeltaErrorKey". Init builds them from
        /// the calibration rules; they feed the measure conditions and serve as targets when the
        /// last results are written.
        /// </summary>
        private Dictionary<string, double> _thresholds;
        /// <summary>
        /// Set only by CreatePreLinConditions, so it stays null when the print mode requires no
        /// pre-linearization.
        /// </summary>
        private Dictionary<string, double> _preLinThresholds;
        private PreLinType _preLinType;
        /// <summary>
        /// True when the printer offers maintenance functions. Init clears it again if the factory
        /// yields no maintenance step, and the wizard reads it as IsMaintenanceStep.
        /// </summary>
        private bool _hasMaintenanceFct;
        /// <summary>
        /// Copied from the printer's maintenance settings by ValidateAutoCaliPreCheck. It is
        /// cleared when no pre-check step can be created.
        /// </summary>
        private bool _autoCaliPreCheckEnable = false;
        /// <summary>
        /// Set by GetInternalDeviceCaliContDetails when it picks an ILS30 detail. Init only builds
        /// a pre-check step when this is true.
        /// </summary>
        private bool _isILS30 = false;
        #endregion

        /// <summary>
        /// Private, so instances come only from Create inside this class.
        /// </summary>
        private AutoCaliProcess()
        {
        }

        /// <summary>
        /// Only stores the references. All further setup happens in Init, which Create calls right
        /// after construction.
        /// </summary>
        private AutoCaliProcess(PrinterBase printer, CaliContainer.Binding caliContainerBinding, ICPSystem cpSystem)
        {
            _printer = printer;
            _caliContainerBinding = caliContainerBinding;
            _system = cpSystem;
        }

        /// <summary>
        /// Calls Dispose at finalization, so the temporary profiles are removed even when no caller
        /// disposed the instance.
        /// </summary>
        ~AutoCaliProcess()
        {
            Dispose();
        }

        #region IDisposable Members
        /// <summary>
        /// Removes the temporary calibration and pre-linearization profiles. Either field can still
        /// be null when Init returned early or no pre-linearization was required.
        /// </summary>
        public void Dispose()
        {
            Trace(TraceLevels.Verbose, "Dispose");
            ProfileUtil.DeleteTemporary(this._caliProfile, _logCategoryName);
            ProfileUtil.DeleteTemporary(this._preLinProfile, _logCategoryName);
        }
        #endregion

        /// <summary>
        /// Runs setup in a fixed order: maintenance support, print mode configuration, paper name,
        /// connection data, profile names, output path check, rules and thresholds, starting
        /// profile, print step, maintenance step, pre-check step, and pre-linearization. Order
        /// matters, because GetProfileNames sets _isILS30 and the record used later, _thresholds
        /// must exist before CreateMeasureConditions, and _caliProfile must exist before the
        /// pre-linearization step. The first failure returns its result, and later fields stay
        /// unset.
        /// </summary>
        private IQuarorioResult Init(Guid caliID, bool viaScheduler)
        {
            _hasMaintenanceFct = HasMaintenanceFct(_printer);

            // The print mode configuration for this cali set feeds both the print step and the
            // pre-linearization step. Its paper size is overwritten below so the prints match the
            // loaded media.
            var calibrationPrintModeConfiguration =
                PrinterUtil.GetPrinterCalisetBinding(_system.SystemPools.PrinterTypePool, _caliContainerBinding);

            // set paper size binding evaluating from printer media
            calibrationPrintModeConfiguration.Media.PaperSize = _printer.Media.PaperSize;

            // Decides whether Init ends by building a pre-linearization profile and step, and what
            // IsPreCalibrationSteps reports.
            _preLinType =  calibrationPrintModeConfiguration.CurrentPrintmodeConfigurationForCaliset.RequiredPrelinType;
            _maxIterationCount = _printer.MaxCaliIterations;

            _paperTypeDisplayName = _printer.Media.GetPaperTypeName();
            // The display name goes into the generated output file name, so a missing name stops
            // the run with the paper type in the error text.
            if (String.IsNullOrEmpty(_paperTypeDisplayName))
            {
                Trace(TraceLevels.Info, $"{"Init: no display name for paper type: "} {_caliContainerBinding.PaperType.ToString()}");
                
                return QuarorioResultFactory.GetCustomError(string.Format("Internal error: Paper type {0} not found in DB", _caliContainerBinding.PaperType.ToString()));
            }


            // check connection setup TCP/IP or USB
            ConnectionType connectionType = _printer.CurrentConnection.ConnectType;
            // Only TCP/IP and USB connections are accepted. Any other connection type ends Init
            // with an error before any profile work starts.
            if (ConnectionType.TcpIp == connectionType)
            {
                // The as-cast catches a connection whose ConnectType says TCP/IP while the object
                // is of another class, and returns an error instead of throwing.
                PrinterTcpipConnection connectionTcpip = _printer.CurrentConnection as PrinterTcpipConnection;
                if (connectionTcpip == null)
                {
                    Trace(TraceLevels.Info, $"{this.GetType().ToString()}: {"Init"}: {"printer connection instance not TCP/IP!"}");
                    return QuarorioResultFactory.GetCustomError("Internal error: Printer connection instance not TCP/IP");
                }

                _printerConnectionData = connectionTcpip.TcpIpAddress;
            }
            else if (ConnectionType.USB == _printer.CurrentConnection.ConnectType)
            {
                // Same guard for USB. Here the stored display value is the device name, not an
                // address.
                PrinterUSBConnection connectionUsb = _printer.CurrentConnection as PrinterUSBConnection;
                if (connectionUsb == null)
                {
                    Trace(TraceLevels.Info, $"{this.GetType().ToString()}: {"Init"}: {"printer connection instance not USB!"}");
                    return QuarorioResultFactory.GetCustomError("Internal error: Printer connection instance not USB");
                }

                this._printerConnectionData = connectionUsb.DeviceName;
            }
            else
            {
                Trace(TraceLevels.Info, $"{this.GetType().ToString()}: {"Init"}: {"printer must be connected via TCP/IP or USB to use measurement services"}");
                return QuarorioResultFactory.GetCustomError("Internal error: Auto calibration triggered for printer without TCP/IP or USB connection");
            }

            // check for internal device of ILS25, ILS30 or X900

            InternalMeasurementDevices? x900InternalDevice = (_printer as IInternalMeasDevPrinter).GetInternalMeasurementDevices();
            // The internal device type from the printer drives the choice of container detail, the
            // software filter and the ILS30 flag inside GetProfileNames.
            string inputProfile, outputProfile;
            ProfileType profileType;
            StandardProofControlFilter caliSWFilter = StandardProofControlFilter.Other;

            // Besides the paths and the profile type, this call loads _printerCaliXmlClass and may
            // set _isILS30. It logs its own failures, so they are passed straight up.
            IQuarorioResult result = GetProfileNames(x900InternalDevice, out inputProfile, out outputProfile, out profileType, out caliSWFilter, caliID);
            if (!result.Succeeded)
            {
                return result; // already logged
            }

            // Building a FileInfo only validates the path string. A PathTooLongException becomes a
            // localized error that names the cali set; other exceptions are not caught here.
            try
            {
                FileInfo outputProfileTest = new FileInfo(outputProfile);
            }
            catch (PathTooLongException)
            {
                return QuarorioResultFactory.GetCustomError(String.Format(Resources.AutoCaliWizardError_FilePathIsTooLong_Message, _caliContainerBinding.Name));
            }

            _outputProfile = outputProfile;

            // Rules come from the parent container. Printer-preferred settings may overwrite them
            // below before the thresholds are derived.
            ICalibrationRules calibrationRules = _caliContainerBinding.ParentCaliContainer.GetCalibrationRules();
            if (calibrationRules == null)
            {
                return QuarorioResultFactory.GetCustomError("Internal Error: Failed to instantiate Calibration Rules from DB");
            }

            // if printer is given: check if printer has a preffered thersholds
            if (_printer != null && _printer.IsMaintenanceSupported())
            {
                // Only the first maintenance entry is examined. When it implements
                // IAutoCalibrationSettings, its preferred rules replace the container rules and
                // its pre-check settings are validated.
                var maintenanceInstances = _printer.MaintenanceList;
                if (maintenanceInstances != null && maintenanceInstances.Count > 0 && maintenanceInstances[0] is IAutoCalibrationSettings)
                {
                    OverwriteByPrefferedPrinterAutoCaliRules(calibrationRules, maintenanceInstances[0] as IAutoCalibrationSettings);

                    // ESCPx500 settings use their own overload. Any other settings type is cast to
                    // Ex900Maintenance; a failed cast yields null, which that overload accepts as
                    // valid without changing the pre-check flag.
                    if (maintenanceInstances[0] is ESCPx500Maintenance)
                    {
                        if (!ValidateAutoCaliPreCheck(maintenanceInstances[0] as ESCPx500Maintenance))
                        {
                            return QuarorioResultFactory.GetCustomError(Resources.AutoCaliWizardError_WrongPreCheckThresholdGiven);
                        }
                    }
                    else
                    {
                        if (!ValidateAutoCaliPreCheck(maintenanceInstances[0] as Ex900Maintenance))
                        {
                            return QuarorioResultFactory.GetCustomError(Resources.AutoCaliWizardError_WrongPreCheckThresholdGiven);
                        }
                    }
                }
            }
            // The threshold dictionary must hold all four delta keys read below. _thresholds is a
            // Dictionary, so a missing key throws KeyNotFoundException.
            _thresholds = CaliWizardSupportBase.GetThresholdsFromCaliSetRules(calibrationRules);

            // double.MaxValue in a key is treated as no limit. The run is refused only when all
            // four keys are unlimited; one finite value among them, e.g. an average delta E of
            // 2.0, is enough to continue.
            double value = double.MaxValue;
            if (value == _thresholds["CaliWizardAverageDeltaErrorKey"] &&
                value == _thresholds["CaliWizardMaxDeltaErrorKey"] &&
                value == _thresholds["CaliWizardAverageLuminanceDeltaErrorKey"] &&
                value == _thresholds["CaliWizardMaxLuminanceDeltaErrorKey"])
            {
                return QuarorioResultFactory.GetCustomError(Resources.AutoCaliWizardError_NoThresholdsGiven);
            }

            IProfile profile = null;
            // The profile type from the input extension picks the factory. MXC receives measure
            // conditions here, MX4 and MX3 build theirs inside their helpers, and every remaining
            // type falls to MX3.
            if (ProfileType.MxcProfile == profileType)
            {
                IMeasureCondition measurementThresholds = CreateMeasureConditions();
                result = CreateFirstMxcProfileInstance(inputProfile, measurementThresholds, out profile);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            else if (ProfileType.Mx4Profile == profileType)
            {
                result = CreateFirstMx4ProfileInstance(inputProfile, out profile);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            else
            {
                result = CreateFirstMx3ProfileInstance(inputProfile, out profile);
                if (!result.Succeeded)
                {
                    return result;
                }
            }

            // Stored as the starting profile. Dispose deletes it, and the pre-linearization step
            // factory below receives it.
            _caliProfile = profile;

            // Uses the print mode configuration whose paper size was set above, the printer's
            // measurement device instance, and the software filter found by GetProfileNames.
            result = PrintStep.Create(
                _system,
                calibrationPrintModeConfiguration,
                _printer.PrinterInstanceMeasDev,
                caliSWFilter,
                out _printStep);

            // A failed print step ends Init. The maintenance, pre-check and pre-linearization
            // steps are then not created.
            if (!result.Succeeded)
            {
                return result;
            }

            // Maintenance
            if (_hasMaintenanceFct)
            {
                _maintenanceStep = null;
                // A successful call that returns no step switches maintenance off instead of
                // failing the run, so the wizard then hides that step.
                result = MaintenanceStepFactory.CreateMaintenanceStepForPrinter(_printer, out _maintenanceStep, _system);
                if (!result.Succeeded)
                {
                    return result;
                }

                if (null == _maintenanceStep)
                {
                    _hasMaintenanceFct = false;
                }
            }

            // Check for PreCheck (ILS30 printers and only triggered via scheduler)
            if(viaScheduler)
            {
                // Pre-check is prepared only for scheduler-triggered runs on ILS30 devices whose
                // settings enable it, and only when the stored calibration is not marked outdated;
                // an outdated calibration gets no pre-check step.
                if (_isILS30 && _autoCaliPreCheckEnable && !IsCaliOutdated(caliID))
                {
                    _preCheckStep = null;
                    result = AutoCaliPreCheckStepFactory.CreatePreCheckStepForPrinter(_printer, out _preCheckStep, caliID, _system);
                    if (!result.Succeeded)
                    {
                        return result;
                    }
                    // No step from the factory clears the pre-check flag, so
                    // IsAutoCaliPreCheckStep stays consistent with PreCheckStep.
                    if (null == _preCheckStep)
                    {
                        _autoCaliPreCheckEnable = false;
                    }
                }
            }

            // create first PreLineariziation profile
            if (_preLinType != PreLinType.None)
            {
                // The pre-linearization profile is derived from the same input profile. It must
                // exist before the step factory, which receives both it and the calibration
                // profile.
                result = CreateFirstPreLinProfileInstance(inputProfile, out _preLinProfile);
                if (!result.Succeeded)
                {
                    return result;
                }
                
                _preLinearizationStep = null;
                result = PreLinearizationStepFactory.CreatePreLinStepForPrinter(_printer, calibrationPrintModeConfiguration, _caliContainerBinding.ID, _preLinProfile, _caliProfile, out _preLinearizationStep, _system);
                if (!result.Succeeded)
                {
                    return result;
                }
            }

            // Reached only when every required part was built. Optional steps that were not needed
            // stay null.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Applies the printer's preferred rules only when its settings say so. The four Use flags
        /// are then set from a second call of AreCalibrationRulesPreffered, and the four limits are
        /// copied; otherwise the container rules stay as loaded.
        /// </summary>
        private void OverwriteByPrefferedPrinterAutoCaliRules(ICalibrationRules caliRules, IAutoCalibrationSettings autoCaliSettings)
        {
            IAutoCalibrationSettings settings = autoCaliSettings;

            if(settings.AreCalibrationRulesPreffered())
            {
                caliRules.UseAverageDeltaE = caliRules.UseAverageDeltaL = caliRules.UseMaxDeltaE = caliRules.UseMaxDeltaL = settings.AreCalibrationRulesPreffered();
                caliRules.AverageDeltaE = settings.CalibrationRules.AverageDeltaE;
                caliRules.AverageDeltaL = settings.CalibrationRules.AverageDeltaL;
                caliRules.MaxDeltaE = settings.CalibrationRules.MaxDeltaE;
                caliRules.MaxDeltaL = settings.CalibrationRules.MaxDeltaL;
            }
        }

        /// <summary>
        /// Copies the enable flag into _autoCaliPreCheckEnable and, when the flag is set, accepts
        /// only thresholds in the inclusive range MIN_AUTOCALI_PRECHECK to MAX_AUTOCALI_PRECHECK.
        /// For example, 0.05 returns false and 2.5 returns true. A disabled pre-check returns true,
        /// and a null argument returns true without touching the flag.
        /// </summary>
        private bool ValidateAutoCaliPreCheck(ESCPx500Maintenance epsonSettings)
        {
            ESCPx500Maintenance maintenance = epsonSettings as ESCPx500Maintenance;
            if (maintenance != null)
            {
                this._autoCaliPreCheckEnable = maintenance.AutoCaliEnableCaliPreCheck;
                if (this._autoCaliPreCheckEnable)
	            {
                    double precheckValue = maintenance.AutoCaliPreCheckThreshold;
                    if(precheckValue < MIN_AUTOCALI_PRECHECK || precheckValue > MAX_AUTOCALI_PRECHECK)
                    {
                        return false;
                    }
	            }
            }

            return true;
        }

        /// <summary>
        /// Same rule for Ex900Maintenance settings. Init passes the result of an as-cast, so a null
        /// argument passes and leaves the flag unchanged.
        /// </summary>
        private bool ValidateAutoCaliPreCheck(Ex900Maintenance epsonSettings)
        {
            Ex900Maintenance maintenance = epsonSettings as Ex900Maintenance;
            if (maintenance != null)
            {
                this._autoCaliPreCheckEnable = maintenance.AutoCaliEnableCaliPreCheck;
                if (this._autoCaliPreCheckEnable)
	            {
                    double precheckValue = maintenance.AutoCaliPreCheckThreshold;
                    if(precheckValue < MIN_AUTOCALI_PRECHECK || precheckValue > MAX_AUTOCALI_PRECHECK)
                    {
                        return false;
                    }
	            }
            }

            return true;
        }

        /// <summary>
        /// Searches this printer's calibrations for the given ID. A failed lookup or an unknown ID
        /// returns false, so only a found calibration marked outdated returns true.
        /// </summary>
        private bool IsCaliOutdated(Guid curCaliID)
        {
            bool result = false;

            var calibrationPool = _system.SystemPools.PrinterCalibrationPool;
            PrinterCaliColection calibrations = null;
            PrinterCali curCali = null;

            IQuarorioResult existingCalisResult = calibrationPool.GetPrinterCaliForPrinter(_printer.PrinterID, out calibrations);
            if (existingCalisResult.Succeeded)
            {
                for (int i = 0; i < calibrations.Count; i++)
                {
                    if (curCaliID == calibrations[i].ID)
                    {
                        curCali = calibrations[i];
                        break;
                    }
                }

                if (curCali != null)
                {
                    result = curCali.CalibrationOutdated;
                }
            }

            return result;
        }

        /// <summary>
        /// The parameter shadows the _printer field. The result is true only for printers
        /// implementing IACWMaintenance whose MaintenanceFct differs from
        /// NoMaintenanceFunctionsAvailable.
        /// </summary>
        private bool HasMaintenanceFct(PrinterBase _printer)
        {
            if (_printer is IACWMaintenance)
            {
                var maintenanceSupport = _printer as IACWMaintenance;
                if (maintenanceSupport.MaintenanceFct != MaintenanceFunctions.NoMaintenanceFunctionsAvailable)
                {
                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Factory method to create instance of IAutoCaliProcess
		/// </summary>
		/// <param name="autoCaliProcess">Created instance</param>
		/// <returns>Returns the result of the initialization</returns>
		public static IQuarorioResult Create(PrinterBase printer, 
                                        CaliContainer.Binding caliContainerBinding, 
                                        Guid caliID, 
                                        ICPSystem cpSystem, 
                                        out IAutoCaliProcess autoCaliProcess,
                                        bool viaScheduler)
		{
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();
			autoCaliProcess = null;

            if (printer == null || caliContainerBinding == null || cpSystem == null)
            {
                StaticTrace(TraceLevels.Info, $"{"AutoCaliProcess"}: {"Create"}: {"invalid arguments"}");
            }

			AutoCaliProcess instance = new AutoCaliProcess(printer, caliContainerBinding, cpSystem);
			result = instance.Init(caliID, viaScheduler);
			// The out parameter is assigned only on success, so callers get null together with any
			// error result from Init.
			if (result.Succeeded)
			{
				autoCaliProcess = instance;
			}

			return result;
		}

		/// <summary>
		/// Creates the MXC profile with the given conditions and opens it. An exception from Open
		/// becomes an error result, and profile then stays null.
		/// </summary>
		private IQuarorioResult CreateFirstMxcProfileInstance(string inputProfile, IMeasureCondition thresholds, out IProfile profile)
		{
			profile = null;
			IProfile tmpProfile;
			IQuarorioResult result = MXC.Create(inputProfile, thresholds, out tmpProfile);
			if (!result.Succeeded) return result;
			IProfileAccess profileAccess = ((IProfileAccess)tmpProfile);

			try
			{
				tmpProfile.Open();
			}
			catch (Exception ex)
			{
				return QuarorioResultFactory.GetErrorFromException(ex);
			}

			profile = tmpProfile;
			return QuarorioResultFactory.GetSuccess();
		}

        /// <summary>
        /// Uses the one _thresholds dictionary as both default and user-defined limits and lists
        /// every ID from MX3SupportedErrorIDs. It therefore needs _thresholds to be set first, as
        /// Init ensures.
        /// </summary>
        private IMeasureCondition CreateMeasureConditions()
        {
            IMeasureCondition measurementThresholds = new QuarorioCustomCondition();
            measurementThresholds.DefaultThresholds = _thresholds;
            measurementThresholds.UserDefinedThresholds = _thresholds;
            List<string> thresholdIDs = new List<string>();
            foreach (string errID in MeasurementConstants.MX3SupportedErrorIDs)
            {
                thresholdIDs.Add(errID);
            }
            measurementThresholds.ThresholdIDs = thresholdIDs;

            return measurementThresholds;
        }

        /// <summary>
        /// Builds a two-entry threshold set from the printer's pre-linearization maximum and
        /// average delta E. It keeps the set in _preLinThresholds for the wizard and returns
        /// conditions that use it for both defaults and user values.
        /// </summary>
        private IMeasureCondition CreatePreLinConditions()
        {
            var thresholds = new Dictionary<string, double>
            {
	            { "CaliWizardMaxPreLinErrorKey", _printer.PreLinearizationMaxDeltaE },
	            { "CaliWizardAveragePreLinErrorKey", _printer.PreLinearizationAverageDeltaE }
            };

            _preLinThresholds = thresholds;

            IMeasureCondition measurementThresholds = new QuarorioCustomCondition();
            measurementThresholds.DefaultThresholds = thresholds;
            measurementThresholds.UserDefinedThresholds = thresholds;
            List<string> thresholdIDs = new List<string>
            {
	            "CaliWizardMaxPreLinErrorKey",
	            "CaliWizardAveragePreLinErrorKey"
            };
            measurementThresholds.ThresholdIDs = thresholdIDs;

            return measurementThresholds;
        }

        /// <summary>
        /// The out parameter shadows the field of the same name; Init passes the field itself, so
        /// the field receives the result. Steps: resolve the pre-linearization file for the
        /// container and input profile, open it as MXC with pre-lin conditions, set its base
        /// linearization to the input profile, switch it to RGB linear, and save.
        /// </summary>
        private IQuarorioResult CreateFirstPreLinProfileInstance(string inputProfile, out IProfile _preLinProfile)
        {
            _preLinProfile = null;

            CaliContainer caliContainer = null;
            if (_caliContainerBinding != null)
            {
                caliContainer = _caliContainerBinding.ParentCaliContainer;
            }

            string tmpProfile = string.Empty;
            if (!PreLinearizationSupport.TryGetPreLinProfileFilePathName(caliContainer, inputProfile, _printer.Model.PrinterTypeNeedsPreLinForCalibration, out tmpProfile))
            {
                // The message shows whatever path the failed lookup left in tmpProfile.
                return QuarorioResultFactory.GetCustomError(String.Format(Resources.AutoCaliWizardRgbPreLinFileNotFoundFormat, tmpProfile));
            }

            IMeasureCondition measurementThresholds = CreatePreLinConditions();

            IProfile tmpPreLinProfile;
            IQuarorioResult result = CreateFirstMxcProfileInstance(tmpProfile, measurementThresholds, out tmpPreLinProfile);
            if (!result.Succeeded)
            {
                return result;
            }
            IProfileAccess profileAccess = (IProfileAccess)tmpPreLinProfile;

            result = profileAccess.setBaseLin(inputProfile);
            if (!result.Succeeded)
            {
                return result;
            }

            result = profileAccess.setRGBLinear();
            if (!result.Succeeded)
            {
                return result;
            }

            // Saved before the profile is handed back, so the step factory receives a profile with
            // both changes applied.
            tmpPreLinProfile.Save();

            _preLinProfile = tmpPreLinProfile;

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The MX3 profile is created from the input file with that file's own folder as second
        /// argument and with fresh measure conditions built from _thresholds.
        /// </summary>
        private IQuarorioResult CreateFirstMx3ProfileInstance(string inputProfile, out IProfile profile)
		{
			profile = null;

            IMeasureCondition measurementThresholds = CreateMeasureConditions();

			return MXBase<MX3>.Create(inputProfile, Path.GetDirectoryName(inputProfile), measurementThresholds, out profile); 
		}

        /// <summary>
        /// Same as the MX3 helper but for MX4 profiles, used for both .mx4 and .mx4x input files.
        /// </summary>
        private IQuarorioResult CreateFirstMx4ProfileInstance(string inputProfile, out IProfile profile)
		{
			profile = null;

            IMeasureCondition measurementThresholds = CreateMeasureConditions();

            return MXBase<MX4>.Create(inputProfile, Path.GetDirectoryName(inputProfile), measurementThresholds, out profile);
		}

        /// <summary>
        /// For ILS30 and ILS25 devices, maps the container's software filter text to M0, M1 or M2
        /// by substring, tested in that order. For example, "M1" gives M1 and a text holding both
        /// M0 and M2 gives M0. Any other device, or text with none of them, leaves Other.
        /// </summary>
        private StandardProofControlFilter GetSoftwareFilterFromCali(InternalMeasurementDevices? x900InternalDevice, string caliSWFilterString)
        {
            StandardProofControlFilter caliSWFilter = StandardProofControlFilter.Other;
            if (x900InternalDevice != null && x900InternalDevice.HasValue)
            {
                // Check grey results is given for ILS25 or ILS30 devices
                switch (x900InternalDevice.Value)
                {
                    case InternalMeasurementDevices.ILS30_M0:
                    case InternalMeasurementDevices.ILS30_M1:
                    case InternalMeasurementDevices.ILS30_M2:
                    case InternalMeasurementDevices.ILS25_M1:
                    case InternalMeasurementDevices.ILS25_M2:
                    {
                        if (caliSWFilterString.Contains("M0"))
                        {
                            caliSWFilter = StandardProofControlFilter.M0;
                        }
                        else if (caliSWFilterString.Contains("M1"))
                        {
                            caliSWFilter = StandardProofControlFilter.M1;
                        }
                        else if (caliSWFilterString.Contains("M2"))
                        {
                            caliSWFilter = StandardProofControlFilter.M2;
                        }
                        break;
                    }
                }
            }

            return caliSWFilter;
        }

        /// <summary>
        /// Chooses the container detail for the internal device, derives the software filter, and
        /// loads the calibration record. It then takes the input profile from the stored
        /// calibration, falling back to the detail's initial calibration, and builds the output
        /// path beside it. Out values keep their defaults on early return.
        /// </summary>
        private IQuarorioResult GetProfileNames(InternalMeasurementDevices? x900InternalDevice, out string inputProfile, out string outputProfile, out ProfileType profileType, out StandardProofControlFilter caliSWFilter, Guid caliID)
        {
            caliSWFilter = StandardProofControlFilter.Other;
            inputProfile = string.Empty;
            outputProfile = string.Empty;
            profileType = ProfileType.Mx3Profile;

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            CaliContainerDetail caliContDetail = GetInternalDeviceCaliContDetails(x900InternalDevice);
            if (caliContDetail == null)
            {
                Trace(TraceLevels.Info, $"{"AutoCaliProcess"}: {"GetProfileNames"}: {string.Format("no calibration details for internal device in cali container: {0}", _caliContainerBinding.ID.ToString())}");
                return QuarorioResultFactory.GetCustomError(Resources.AutoCaliWizardError_NoInternalDevice);
            }

            caliSWFilter = GetSoftwareFilterFromCali(x900InternalDevice, caliContDetail.Measurement.SoftwareFilter);

            result = GetPrinterCaliXml(caliContDetail, caliID);
            if (!result.Succeeded)
            {
                return result;
            }

            // A calibration path in the record takes precedence; the initial calibration of the
            // container detail is used only when the record has none.
            if (!String.IsNullOrEmpty(_printerCaliXmlClass.PrinterCalibration[0].Calibration))
            {
                inputProfile = _printerCaliXmlClass.PrinterCalibration[0].Calibration;
            }
            else
            {
                inputProfile = caliContDetail.InitialCalibration;
            }

            // The comparison ignores case. .mxc maps to MXC, .mx4 and .mx4x map to MX4, and
            // everything else, including .mx3, .mx3x, .icc and .icm, maps to MX3.
            string extension = Path.GetExtension(inputProfile);
            if (extension.Equals(".mxc", StringComparison.InvariantCultureIgnoreCase))
            {
                profileType = ProfileType.MxcProfile;
            }
            else if (extension.Equals(".mx4", StringComparison.InvariantCultureIgnoreCase))
            {
                profileType = ProfileType.Mx4Profile;
            }
            else if (extension.Equals(".mx4x", StringComparison.InvariantCultureIgnoreCase))
            {
                profileType = ProfileType.Mx4Profile;
            }
            else if (extension.Equals(".mx3", StringComparison.InvariantCultureIgnoreCase))
            {
                profileType = ProfileType.Mx3Profile;
            }
            else if (extension.Equals(".mx3x", StringComparison.InvariantCultureIgnoreCase))
            {
                profileType = ProfileType.Mx3Profile;
            }
            else // .icc .icm
            {
                profileType = ProfileType.Mx3Profile;
            }

            // The generated name keeps the input extension, so the profile later copied there
            // matches its type.
            string tmpProfile = QUARORIO.CPTypes.GenerateCalibrationName.GetGenerateCalibrationName(_printer.PrinterName, this._paperTypeDisplayName, _caliContainerBinding.Name, extension);
            // Each invalid file name character is replaced by its character code between percent
            // signs; ':' (code 58) becomes "%58%". The next search starts at the same index, which
            // now holds '%', so the loop ends once none remain.
            char[] invalidChars = Path.GetInvalidFileNameChars();
            if (invalidChars != null)
            {
                int invalidCharIndex = 0;
                do
                {
                    invalidCharIndex = tmpProfile.IndexOfAny(invalidChars, invalidCharIndex);
                    if (invalidCharIndex >= 0)
                    {
                        var intVal = Convert.ToInt16(tmpProfile[invalidCharIndex]);
                        tmpProfile = tmpProfile.Remove(invalidCharIndex, 1);
                        tmpProfile = tmpProfile.Insert(invalidCharIndex, String.Format("%{0}%", intVal.ToString()));
                    }
                } while (invalidCharIndex >= 0);
            }

            // Puts the output file in the input profile's folder, adding a backslash when missing.
            // An input without a folder leaves just the generated file name.
            string inputPath = Path.GetDirectoryName(inputProfile);
            if (!String.IsNullOrEmpty(inputPath))
            {
                if (!inputPath.EndsWith("\\"))
                {
                    inputPath += "\\";
                }
                tmpProfile = inputPath + tmpProfile;
            }

            outputProfile = tmpProfile;

            // When the stored file name without extension equals the pool's default cali name, the
            // input switches to the detail's initial calibration. This happens after the output
            // path was built, so the output still sits beside the default file.
            var tmpfilename = Path.GetFileNameWithoutExtension(inputProfile);
            if (tmpfilename.Equals(_system.SystemPools.PrinterPool.GetDefaultCaliFilePathName(), StringComparison.InvariantCultureIgnoreCase))
            {
                inputProfile = caliContDetail.InitialCalibration;
            }

            return result;
        }

        /// <summary>
        /// Loads the calibration record by ID and deserializes its XML into _printerCaliXmlClass.
        /// When entry 0 points to another container detail than the chosen one, it rewrites the
        /// detail ID, UV setting, device name and calibration path from the chosen detail, so the
        /// input profile becomes that detail's initial calibration.
        /// </summary>
        private IQuarorioResult GetPrinterCaliXml(CaliContainerDetail internalDeviceContDetail, Guid caliID)
        {

            PrinterCali printerCali = null;
            IQuarorioResult result = _system.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(caliID, out printerCali);
            if (!result.Succeeded)
            {
                return result;
            }

            if (printerCali == null)
            {
                return QuarorioResultFactory.GetCustomError(string.Format("INTERNAL ERROR: DB has no valid printer calibration information for given ID {0}.", caliID.ToString()));
            }
            _printerCaliXmlClass = GenericXmlClassSerializer<PrinterCalibrations>.LoadXmlFromString(printerCali.GetXml());

            if (_printerCaliXmlClass == null)
            {
                return QuarorioResultFactory.GetCustomError("Internal error: Failed to instantiate printer calibration data from DB.");
            }

            if (!internalDeviceContDetail.ID.Equals(new Guid(_printerCaliXmlClass.PrinterCalibration[0].CaliContainerDetailID)))
            {
                _printerCaliXmlClass.PrinterCalibration[0].CaliContainerDetailID = internalDeviceContDetail.ID.ToString();
                _printerCaliXmlClass.PrinterCalibration[0].MeasurementProperties.Settings.UV = internalDeviceContDetail.Measurement.UVFilter;
                _printerCaliXmlClass.PrinterCalibration[0].MeasurementProperties.Device = internalDeviceContDetail.Measurement.DeviceTypeName;
                _printerCaliXmlClass.PrinterCalibration[0].Calibration = internalDeviceContDetail.InitialCalibration;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The first pass takes the first detail that matches exactly: any IntEyeOne detail, an
        /// IntEyeOnePro or IntILS25 detail whose UV filter fits Standard or UVCut, an ILS30 detail
        /// with the same M0, M1 or M2 filter, or a fitting ILS25 detail. Choosing an ILS30 detail
        /// also sets _isILS30.
        /// </summary>
        private CaliContainerDetail GetInternalDeviceCaliContDetails(InternalMeasurementDevices? x900InternalDevice)
        {
            CaliContainerDetail caliContDetail = null;

            foreach (CaliContainerDetail currentCDetail in _caliContainerBinding.ParentCaliContainer.DetailList.Values)
            {
                if (MeasurementDeviceType.IntEyeOne == currentCDetail.Measurement.DeviceType ||
                   ((MeasurementDeviceType.IntEyeOnePro == currentCDetail.Measurement.DeviceType ||
                     MeasurementDeviceType.IntILS25 == currentCDetail.Measurement.DeviceType) &&
                    ((x900InternalDevice == InternalMeasurementDevices.Standard && !currentCDetail.Measurement.UVFilter) ||
                     (x900InternalDevice == InternalMeasurementDevices.UVCut && currentCDetail.Measurement.UVFilter))))
                {
                    caliContDetail = currentCDetail;
                    break;
                }

                if (MeasurementDeviceType.IntILS30 == currentCDetail.Measurement.DeviceType)
                {
                    if (x900InternalDevice.Value == InternalMeasurementDevices.ILS30_M0 && currentCDetail.Measurement.SoftwareFilter.Equals("M0") ||
                        x900InternalDevice.Value == InternalMeasurementDevices.ILS30_M1 && currentCDetail.Measurement.SoftwareFilter.Equals("M1") ||
                        x900InternalDevice.Value == InternalMeasurementDevices.ILS30_M2 && currentCDetail.Measurement.SoftwareFilter.Equals("M2"))
                    {
                        caliContDetail = currentCDetail;
                        _isILS30 = true;
                        break;
                    }
                }
                if (MeasurementDeviceType.IntILS25 == currentCDetail.Measurement.DeviceType)
                {
                    // For ILS25_M1, a detail without UV filter also matches, and for ILS25_M2 one
                    // with UV filter, whatever its software filter text says.
                    if( (x900InternalDevice.Value == InternalMeasurementDevices.ILS25_M1
                          && currentCDetail.Measurement.SoftwareFilter.Equals("M1"))
                        || (x900InternalDevice.Value == InternalMeasurementDevices.ILS25_M2
                            && currentCDetail.Measurement.SoftwareFilter.Equals("M2"))
                        || (x900InternalDevice.Value == InternalMeasurementDevices.ILS25_M1
                            && !currentCDetail.Measurement.UVFilter)
                        || (x900InternalDevice.Value == InternalMeasurementDevices.ILS25_M2
                            && currentCDetail.Measurement.UVFilter)
                      )
                    {
                        caliContDetail = currentCDetail;
                        break;
                    }
                            
                }
            }

            // The fallback runs only when nothing matched. It takes the first ILS30 detail for any
            // ILS30 device, or the first ILS25 detail filtered M1 or M2 for an ILS25 device. If
            // neither pass finds a detail, null is returned and GetProfileNames reports a missing
            // internal device.
            if (caliContDetail == null)
            {
                foreach (CaliContainerDetail currentCDetail in _caliContainerBinding.ParentCaliContainer.DetailList.Values)
                {
                    if (x900InternalDevice.Value == InternalMeasurementDevices.ILS30_M0 ||
                        x900InternalDevice.Value == InternalMeasurementDevices.ILS30_M1 ||
                        x900InternalDevice.Value == InternalMeasurementDevices.ILS30_M2)
                    {
                        if (MeasurementDeviceType.IntILS30 == currentCDetail.Measurement.DeviceType)
                        {
                            {
                                caliContDetail = currentCDetail;
                                _isILS30 = true;
                                break;
                            }
                        }
                    }

                    if (x900InternalDevice.Value == InternalMeasurementDevices.ILS25_M1 ||
                        x900InternalDevice.Value == InternalMeasurementDevices.ILS25_M2)
                    {
                        if (MeasurementDeviceType.IntILS25 == currentCDetail.Measurement.DeviceType)
                        {
                            if (currentCDetail.Measurement.SoftwareFilter.Equals("M1") ||
                                currentCDetail.Measurement.SoftwareFilter.Equals("M2"))
                            {
                                caliContDetail = currentCDetail;
                                break;
                            }
                        }
                    }
                }
            }

            return caliContDetail;
        }

		#region IAutoCaliProcess Members

		Guid IAutoCaliProcess.PrinterID
		{
			get { return _printer.PrinterID; }
		}

		PrinterBase IAutoCaliProcess.Printer
		{
			get { return _printer; }
		}

		CaliContainer.Binding IAutoCaliProcess.CaliContainerBinding
		{
			get { return _caliContainerBinding; }
		}

		/// <summary>
		/// The starting profile built by Init. Dispose deletes it as a temporary profile.
		/// </summary>
		IProfile IAutoCaliProcess.StartProfile
		{
			get { return _caliProfile; }
		}

		Dictionary<string, double> IAutoCaliProcess.Thresholds
		{
			get { return _thresholds; }
		}

        /// <summary>
        /// Null unless Init created a pre-linearization profile for the current print mode.
        /// </summary>
        Dictionary<string, double> IAutoCaliProcess.PreLinThresholds
        {
            get { return _preLinThresholds; }
        }

        int IAutoCaliProcess.MaximumIterationCount
        {
            get { return _maxIterationCount; }
        }

        /// <summary>
        /// Null unless this was a scheduler-triggered ILS30 run with pre-check enabled and a step
        /// was created.
        /// </summary>
        IAutoCaliPreCheckStep IAutoCaliProcess.PreCheckStep
        {
            get { return _preCheckStep; }
        }

		IAutoCaliPreLinearizationStep IAutoCaliProcess.PreLinearizationStep
		{
			get { return _preLinearizationStep; }
		}

        IAutoCaliMaintenanceStep IAutoCaliProcess.MaintenanceStep
        {
            get { return _maintenanceStep; }
        }

        IAutoCaliPrintStep IAutoCaliProcess.PrintStep
		{
			get { return  _printStep;}
		}

		IAutoCaliDryingStep IAutoCaliProcess.DryingStep
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		IAutoCaliEvaluationStep IAutoCaliProcess.EvaluationStep
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		IAutoCaliCalculationStep IAutoCaliProcess.CalculationStep
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		/// <summary>
		/// The process itself is the finalization step, since it holds the output path and the
		/// calibration record that WriteCalibrationToDB needs.
		/// </summary>
		IAutoCaliFinalizationStep IAutoCaliProcess.FinalizationStep
		{
			get { return this; }
		}

        #endregion

        #region IAutoCaliWizardDisplayParams Members
        bool IAutoCaliWizardDisplayParams.IsMaintenanceStep
        {
            get { return _hasMaintenanceFct; }
        }

        bool IAutoCaliWizardDisplayParams.IsAutoCaliPreCheckStep
        {
            get { return _autoCaliPreCheckEnable; }
        }

        bool IAutoCaliWizardDisplayParams.IsILS30
        {
            get { return _isILS30; }
        }

        /// <summary>
        /// True whenever the print mode requires any pre-linearization type other than None.
        /// </summary>
        bool IAutoCaliWizardDisplayParams.IsPreCalibrationSteps
        {
            get { return _preLinType != PreLinType.None; }
        }

        string IAutoCaliWizardDisplayParams.PrinterName
        {
            get { return _printer.PrinterName; }
        }

        Guid IAutoCaliWizardDisplayParams.PrinterId
        {
            get { return _printer.PrinterID; }
        }

        Guid IAutoCaliWizardDisplayParams.CaliSetId
        {
            get { return _caliContainerBinding.ParentCaliContainer.ID; }
        }

        string IAutoCaliWizardDisplayParams.PrinterTypeName
        {
            get {
                // Returns an empty name when the system or any pool along the chain is missing.
                if(_system == null || _system.SystemPools == null || _system.SystemPools.PrinterTypePool == null)
                {
                    return string.Empty;
                }
                
                return _system.SystemPools.PrinterTypePool.GetPrinterTypeName(_printer.PrinterID);
            }
        }

        string IAutoCaliWizardDisplayParams.PrinterConnectionData
        {
            get { return _printerConnectionData; }
        }

        QUARORIO.BasicTypes.States.QueueStatus IAutoCaliWizardDisplayParams.PrinterStatus
        {
            get { return _printer.PrinterStatus; }
        }

        string IAutoCaliWizardDisplayParams.PrinterErrorMessage
        {
            get 
            {
                // Returns the first printer error message that differs from the
                // Printer_NeedsCalibration text.
                return _printer.GetFirstMatchingPrinterErrorMessage((m) => { return m != Resources.Printer_NeedsCalibration; }); 
            }
        }

        string IAutoCaliWizardDisplayParams.CaliSetName
        {
            get { return _caliContainerBinding.Name; }
        }

        string IAutoCaliWizardDisplayParams.MediaName
        {
            get { return this._paperTypeDisplayName; }
        }

        string IAutoCaliWizardDisplayParams.MeasurementDeviceName
        {
            get 
            {
                // Reads the device again from the printer instead of reusing the value from Init.
                // A value without a case here, or no value at all, shows the generic internal
                // device name.
                var measDevice = (_printer as IInternalMeasDevPrinter).GetInternalMeasurementDevices(); 
                if (measDevice.HasValue)
                {
                    switch (measDevice.Value)
                    {
                        case InternalMeasurementDevices.ILS30_M0:
                            return Resources.InternalDeviceILS30M0;
                        case InternalMeasurementDevices.ILS30_M1:
                            return Resources.InternalDeviceILS30M1;
                        case InternalMeasurementDevices.ILS30_M2:
                            return Resources.InternalDeviceILS30M2;
                        case InternalMeasurementDevices.ILS25_M1:
                            return Resources.InternalDeviceILS25M1;
                        case InternalMeasurementDevices.ILS25_M2:
                            return Resources.InternalDeviceILS25M2;
                        case InternalMeasurementDevices.Standard:
                            return Resources.InternalDevice;
                        case InternalMeasurementDevices.UVCut:
                            return Resources.InternalUVDevice;
                        case InternalMeasurementDevices.NoDevice:
                            return Resources.NoInternalDevice;
                    }
                }

                return Resources.AutoCaliWizardInternalDeviceDisplayName;
            }
        }
        #endregion

        #region IAutoCaliFinalizationStep Members
        /// <summary>
        /// Copies the final profile file over the output path, then updates entry 0 of the record
        /// with the calibration path, the date, a cleared outdated flag, and measured versus target
        /// values for average and peak delta E and delta L, and stores it. A copy exception returns
        /// before the record changes; a store failure is wrapped in a localized error with the
        /// pool's result nested.
        /// </summary>
        IQuarorioResult IAutoCaliFinalizationStep.WriteCalibrationToDB(IProfile profile)
        {
            try
            {
                this.Trace(TraceLevels.Verbose, "Copy " + profile.FileName + " -> " + _outputProfile);
                File.Copy(profile.FileName, _outputProfile, true);
            }
            catch (Exception exc)
            {
                return QuarorioResultFactory.GetErrorFromException(exc);
            }

            // store path to xml file in DB AND calibration details (average thresholds, max thresholds and the measurement device infos)
            //store calibration date
            _printerCaliXmlClass.PrinterCalibration[0].Calibration = _outputProfile;
                        
            // DateTime.Now is local time. Writing it with the invariant culture gives the same
            // text format whatever the machine's culture.
            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastCalibrationDate = DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo);
            _printerCaliXmlClass.PrinterCalibration[0].Properties.CalibrationOutdated = false;

            // last results for act wizard
            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults = new XmlClasses.PrinterCaliSingle.PrinterCalibrationPropertiesLastResults();
            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults.index = 0;
            // The measured values come from the profile's last measurement state and the targets
            // from _thresholds. A missing key in _thresholds throws KeyNotFoundException.
            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults.DeltaEAverageMeasured = profile.MeasureState.ErrorValues["CaliWizardAverageDeltaErrorKey"];
            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults.DeltaEAverageTarget = _thresholds["CaliWizardAverageDeltaErrorKey"];

            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults.DeltaEPeakMeasured = profile.MeasureState.ErrorValues["CaliWizardMaxDeltaErrorKey"];
            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults.DeltaEPeakTarget = _thresholds["CaliWizardMaxDeltaErrorKey"];

            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults.DeltaLAverageMeasured = profile.MeasureState.ErrorValues["CaliWizardAverageLuminanceDeltaErrorKey"];
            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults.DeltaLAverageTarget = _thresholds["CaliWizardAverageLuminanceDeltaErrorKey"];

            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults.DeltaLPeakMeasured = profile.MeasureState.ErrorValues["CaliWizardMaxLuminanceDeltaErrorKey"];
            _printerCaliXmlClass.PrinterCalibration[0].Properties.LastResults.DeltaLPeakTarget = _thresholds["CaliWizardMaxLuminanceDeltaErrorKey"];

            // Only entry 0 of the record is sent to the pool. It carries the new path, date and
            // last results.
            IQuarorioResult result = _system.SystemPools.PrinterCalibrationPool.SetPrinterCali(_printerCaliXmlClass.PrinterCalibration[0]);
            if (!result.Succeeded)
            {
                IQuarorioResult errorResult = QuarorioResultFactory.GetCustomError(Resources.AutoCaliWizardError_StoreCaliInDb);
                errorResult.NestedResults.Add(result);
                return errorResult;
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion
    }
}
