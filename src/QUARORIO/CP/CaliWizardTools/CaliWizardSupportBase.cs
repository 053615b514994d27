using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.DeviceCalibration;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.Dialogs.CaliWizard.Resources;
using QUARORIO.MeasureStep;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.CaliWizardTools
{
    /// <summary>
    /// What the cali wizards of the workflow, of the calibration creation and of the remote access
    /// share: collecting the start parameters of a calibration, the measurement devices of the
    /// calibration sets and the thresholds of the calibration rules.
    /// </summary>
    public class CaliWizardSupportBase
    {
        protected ICPSystem _cpSystem;

        private readonly MeasureDeviceAccessFactory _accessFactory = new MeasureDeviceAccessFactory();

        public CaliWizardSupportBase(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        /// <summary>
        /// The four thresholds of the rules under the keys of the cali wizard. A rule that is not
        /// used or not given is double.MaxValue, i.e. no limit.
        /// </summary>
        public static Dictionary<string, double> GetThresholdsFromCaliSetRules(ICalibrationRules rules)
        {
            Dictionary<string, double> thresholds = new Dictionary<string, double>();
            thresholds.Add(MeasurementConstants.CaliWizardAverageDeltaErrorKey,
                rules.UseAverageDeltaE && rules.AverageDeltaESpecified ? rules.AverageDeltaE : double.MaxValue);
            thresholds.Add(MeasurementConstants.CaliWizardMaxDeltaErrorKey,
                rules.UseMaxDeltaE && rules.MaxDeltaESpecified ? rules.MaxDeltaE : double.MaxValue);
            thresholds.Add(MeasurementConstants.CaliWizardAverageLuminanceDeltaErrorKey,
                rules.UseAverageDeltaL && rules.AverageDeltaLSpecified ? rules.AverageDeltaL : double.MaxValue);
            thresholds.Add(MeasurementConstants.CaliWizardMaxLuminanceDeltaErrorKey,
                rules.UseMaxDeltaL && rules.MaxDeltaLSpecified ? rules.MaxDeltaL : double.MaxValue);
            return thresholds;
        }

        /// <summary>
        /// The measurement devices of the calibration set, or of all activated calibration sets
        /// when caliContainer is null; each device (type, UV filter, software filter) once.
        /// With internalOnly only the devices built into printers are listed.
        /// </summary>
        public IList<MeasDeviceTagInfo> GetAllMeasDevices(bool internalOnly, CaliContainer caliContainer)
        {
            List<CaliContainer> containers = caliContainer != null
                ? new List<CaliContainer> { caliContainer }
                : _cpSystem.SystemPools.CaliContainers.GetActivatedCalisets();

            List<MeasDeviceTagInfo> devices = new List<MeasDeviceTagInfo>();
            List<MeasurementDevice> added = new List<MeasurementDevice>();
            foreach (CaliContainer container in containers)
            {
                if (container.Details == null)
                {
                    continue;
                }
                foreach (CaliContainerDetail detail in container.Details)
                {
                    MeasurementDevice measurement = detail.Measurement;
                    if (measurement == null || (internalOnly && !measurement.IsInternalMeasurementDevice())
                        || added.Exists(m => m.CompareMeasurementDevices(measurement)))
                    {
                        continue;
                    }
                    Type deviceType;
                    try
                    {
                        deviceType = _accessFactory.GetTypeOfDeviceInstanceFromDisplayName(measurement.DeviceType);
                    }
                    catch (Exception ex)
                    {
                        // A device type this program has no access for is not offered.
                        Logging.LogException(ex);
                        continue;
                    }
                    string displayName = measurement.UVFilter ? measurement.ToString() + " UV" : measurement.ToString();
                    bool hasSWFilter = _cpSystem.SystemPools.MeasurementDevicePool.HasSoftwareFilter(GetPoolID(measurement.DeviceType.ToString()));
                    MeasDeviceTagInfo tagInfo = new MeasDeviceTagInfo(detail.ID, measurement, deviceType, displayName, hasSWFilter);
                    tagInfo.InputProfile = detail.InitialCalibration;
                    devices.Add(tagInfo);
                    added.Add(measurement);
                }
            }
            return devices;
        }

        /// <summary>
        /// The devices as property items for the device selection of the wizard, restricted to the
        /// devices whose measurement device pool IDs are in usedDevices (all when it is null).
        /// </summary>
        public QUARORIOPropertyItemCollection ConvertMeasurementDeviceList(IList<MeasDeviceTagInfo> devices, StringCollection usedDevices)
        {
            QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();
            foreach (MeasDeviceTagInfo device in devices)
            {
                if (usedDevices != null)
                {
                    string poolID = GetPoolID(device.MeasurementProperties.Device).ToString();
                    if (!usedDevices.Contains(poolID))
                    {
                        continue;
                    }
                }
                items.Add(new QUARORIOPropertyItem(device.DisplayName, device));
            }
            return items;
        }

        /// <summary>
        /// Collects what the cali wizard needs to calibrate the printer with the calibration of the
        /// calibration set: printer, paper, profile type, measurement devices (the one of the last
        /// calibration among them) and the thresholds of the calibration rules.
        /// </summary>
        public IQuarorioResult GetStartParameter(Guid selPrinter, Guid selCaliContainer, Guid selPrinterCali, PreLinType prelinType, out CaliWizardStartParams wizardStartParams)
        {
            wizardStartParams = null;

            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(selPrinter);
            if (printer == null)
            {
                return QuarorioResultFactory.GetCustomError(Strings.ERROR_PrinterFromDB);
            }

            CaliContainer caliContainer = _cpSystem.SystemPools.CaliContainers.Get(selCaliContainer);
            if (caliContainer == null)
            {
                return QuarorioResultFactory.GetCustomError(Strings.ERROR_PrinterCaliContainerFromDB + Strings.ERROR_DBCorrupted);
            }

            PrinterCali printerCali;
            IQuarorioResult result = _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(selPrinterCali, out printerCali);
            if (!result.Succeeded)
            {
                return result;
            }
            if (printerCali == null)
            {
                return QuarorioResultFactory.GetCustomError(Strings.ERROR_PrinterCalibrationFromDB + Strings.ERROR_DBCorrupted);
            }

            CaliWizardStartParams startParams = new CaliWizardStartParams();
            startParams.PrinterId = selPrinter;
            startParams.PrinterName = printer.PrinterName;
            startParams.PrinterCaliID = printerCali.ID;
            startParams.CaliContainerID = caliContainer.ID;
            startParams.PaperTypeID = printerCali.PaperType;
            startParams.PaperName = _cpSystem.SystemPools.PaperPool.GetPaperTypeName(printerCali.PaperType);
            startParams.Media = startParams.PaperName;
            startParams.CalibrationSetName = caliContainer.Name;
            CaliContainer.Binding binding = caliContainer.GetBinding(printer.PrinterTypeID, printerCali.PaperType, printerCali.Hardware);
            if (binding != null)
            {
                startParams.CaliContainerBindingID = binding.ID;
            }
            startParams.IsCustomCalibration = printerCali.IsCustom;
            startParams.PreLinNeeded = prelinType;
            startParams.CaliProfileType = CaliWizardStepFactory.GetProfileType(printerCali.Calibration);

            startParams.MeasureDevices = GetAllMeasDevices(false, caliContainer);
            foreach (MeasDeviceTagInfo device in startParams.MeasureDevices)
            {
                if (device.CaliContainerDetailID == printerCali.CaliContainerDetail)
                {
                    startParams.LastCalibrationDevice = device;
                    break;
                }
            }

            startParams.Condition = CreateCondition(caliContainer.GetCalibrationRules(), startParams.CaliProfileType);
            startParams.PrelinCondition = CreateCondition(caliContainer.GetCalibrationRules(), startParams.CaliProfileType);

            wizardStartParams = startParams;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The thresholds of the rules as default thresholds of the condition, with the error IDs
        /// of the profile type; without rules the condition has no thresholds.
        /// </summary>
        private static IMeasureCondition CreateCondition(ICalibrationRules rules, ProfileType profileType)
        {
            QuarorioCustomCondition condition = new QuarorioCustomCondition();
            condition.ThresholdIDs = new List<string>(profileType == ProfileType.Mx3Profile
                ? MeasurementConstants.MX3SupportedErrorIDs
                : MeasurementConstants.MX4SupportedErrorIDs);
            if (rules != null)
            {
                Dictionary<string, double> thresholds = GetThresholdsFromCaliSetRules(rules);
                condition.DefaultThresholds = thresholds;
                condition.UserDefinedThresholds = new Dictionary<string, double>(thresholds);
                condition.UnderCoatModeFromCaliSet = rules.UseUnderCoatMode;
                condition.UnderCoatIntensityFromCaliSet = rules.UnderCoatIntensity;
            }
            return condition;
        }

        private Guid GetPoolID(string deviceName)
        {
            return _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceID(deviceName);
        }
    }
}
