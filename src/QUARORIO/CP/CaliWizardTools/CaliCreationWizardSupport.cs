using BasicTools.Logging;
using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Revulytics;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.Dialogs.CaliWizard.CaliCreationWizard;
using QUARORIO.Localized.Resources;
using QUARORIO.MeasureStep;
using QUARORIO.MeasureStep.Properties;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Tools.Attributes;
using System;
using System.Collections.Specialized;
using System.Linq;

namespace QUARORIO.CP.CaliWizardTools
{
    /// <summary>
    /// Support class for cali wizard steps in the workflow
    /// </summary>
    public class CaliCreationWizardSupport
    {
        /// <summary>
        /// ICPSystem contains several components needed for the CCW
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// Generic object to start the Cali config
        /// </summary>
        private CaliWizardInvoker _caliWizardInvoker;
        /// <summary>
        /// CaliWIzard operations support base serical method
        /// </summary>
        private CaliWizardSupportBase _cwSupportBase;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cpSystem">CPSystem object</param>
        public CaliCreationWizardSupport(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _caliWizardInvoker = new CaliWizardInvoker(cpSystem);
            _cwSupportBase = new CaliWizardSupportBase(_cpSystem);
        }

        /// <summary>
        /// Creates the CCW form
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private BaseCaliWizardForm CreateCaliWizard(CaliWizardThreadStartParams param)
        {
            // The cast throws if the controller passed in is not a creation wizard controller.
            ICaliCreationWizardController wizard = (ICaliCreationWizardController)param.CaliWizard;

            return new CaliCreationWizardForm();
        }

        /// <summary>
        /// Starts the CCW UI in new thread.
        /// </summary>
        /// <param name="printerId">Printer ID</param>
        /// <param name="paperTypeId">Paper type ID</param>
        public IQuarorioResult StartCaliCreation(Guid printerId, Guid paperTypeId, StringCollection usedDevices)
        {
            CaliWizardStartParams wizardStartParams = new CaliWizardStartParams(); // Create the params

            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);
            wizardStartParams.PrinterId = printerId;
            wizardStartParams.PrinterName = printer.PrinterName;
            wizardStartParams.PaperName = _cpSystem.SystemPools.PaperPool.GetPaperTypeName(paperTypeId);
            wizardStartParams.PaperTypeID = paperTypeId;
            // The creation wizard has no calibration container, so the lock info falls back to the
            // paper name, and CaliContainerID stays empty.
            wizardStartParams.CalibrationSetName = string.Empty; // No cali data container for the mediasimulation data
            try
            {
                // Adding Revulytics tracking event 
                _cpSystem.Revulytics.TrackEvent(EventGroup.Warning, EventName.CaliStartActionCreationWizard, wizardStartParams);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
            // All devices are loaded here without filtering; the controller later uses the device
            // IDs that fit the profile.
            wizardStartParams.MeasureDevices = _cwSupportBase.GetAllMeasDevices(false, null); // We need al the MD, the controller will use the correct profile dependend measurement device IDs

            // We never use these features in the CCW
            wizardStartParams.Condition = new QuarorioCustomCondition();

            // The maintenance page is only built for printers that support maintenance; otherwise
            // it stays null.
            if (printer.IsMaintenanceSupported())
            {
                wizardStartParams.PrinterMaintenancePropertyObject = QUARORIO.CPTypes.PropertyEditor.PrinterProperties.GetMaintenancePropertyPage(
                    printer.MaintenanceList,
                    _cpSystem.AdminMode,
                    ResourceTypes.GetPrinterPropertiesRessourceType());
            }

            // One ID ties together the locks taken here and the unlock done when the wizard thread
            // ends.
            Guid sessionID = Guid.NewGuid();   // Create unique id for this thread - used for locking and unlocking the needed resources
            try
            {
                // PrinterCaliID and CaliContainerID are still Guid.Empty here, so these empty IDs
                // are part of the lock lists.
                IQuarorioResult ret = _caliWizardInvoker.LockCaliResources(wizardStartParams, sessionID);
                if (!ret.Succeeded)
                {
                    // Nothing is locked or started when locking fails, so the result is returned
                    // directly.
                    return ret;
                }

                // Fill the param of the CCWController
                CaliCreationWizardController wizard = new CaliCreationWizardController(_cpSystem);
                wizard.SimulatorEnabled = Settings.Default.WizardSimulationEnabled;
                wizard.Factory = new CaliCreationWizardStepFactory(wizardStartParams.PrinterCaliID, wizardStartParams.PrinterId, _cpSystem, wizard);
                wizard.CalibrationSetName = wizardStartParams.CalibrationSetName;
                wizard.Condition = wizardStartParams.Condition;
                wizard.LastCalibrationDevice = wizardStartParams.LastCalibrationDevice;
                wizard.LastCalibrationResults = wizardStartParams.LastCalibrationResults;
                wizard.LastMeasureCondition = wizardStartParams.LastMeasureCondition;
                wizard.PaperName = wizardStartParams.PaperName;
                wizard.PrinterId = wizardStartParams.PrinterId;
                wizard.PrinterName = wizardStartParams.PrinterName;
                wizard.PaperTypeId = wizardStartParams.PaperTypeID;
                wizard.ShouldUpdatePrinterSettings = wizardStartParams.ShouldUpdatePrinterSettings;
                wizard.PrinterSettingsPropertyObject = wizardStartParams.PrinterSettingsPropertyObject;
                wizard.PrinterMaintenancePropertyObject = wizardStartParams.PrinterMaintenancePropertyObject;
                // Initialize the controller resets also the action history and the current done steps
                wizard.InitController();

                // Only devices that the caller reported as used and that also appear in the fixed
                // list below are offered in the wizard.
                StringCollection deviceList = FilterAllowedDevices(usedDevices);

                // Set Allowed SW Filters property from MXE and connected MDX/MXC
                foreach (MeasDeviceTagInfo firstTagInfo in wizardStartParams.MeasureDevices)
                {
                    // A device with a software filter but no allowed filters gets the three
                    // default filters. Lists that are already filled are left as they are.
                    if (firstTagInfo.HasSWFilter && firstTagInfo.AllowedSoftwareFilters.Count == 0)
                    {
                        firstTagInfo.AllowedSoftwareFilters.Add(MeasurementConstants.DeviceFilter.FilterStatusT);
                        firstTagInfo.AllowedSoftwareFilters.Add(MeasurementConstants.DeviceFilter.FilterStatusE);
                        firstTagInfo.AllowedSoftwareFilters.Add(MeasurementConstants.DeviceFilter.FilterStatusI);
                    }

                }
                // The device list is converted only after the filter defaults are set, so the
                // converted items include them.
                QUARORIOPropertyItemCollection measDevices = _cwSupportBase.ConvertMeasurementDeviceList(wizardStartParams.MeasureDevices, deviceList);
                _caliWizardInvoker.Start(wizard, measDevices, sessionID, _cpSystem, CreateCaliWizard); // Start the CCSupport in a new thread
            }
            catch (Exception e)
            {
                // Releases the locks taken under this session if anything fails before the wizard
                // thread takes over unlocking.
                _cpSystem.SystemResourceManager.UnLockResources(sessionID);
                Logging.LogException(e);
                return QuarorioResultFactory.GetCustomError(e.Message);
            }

            // Returned after a normal start; an exception caught above returns an error instead.
            return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        private StringCollection FilterAllowedDevices(StringCollection usedDevices)
        {
            StringCollection allowedDevices = new StringCollection();

            // Device IDs as strings; the comparison below is an exact, case-sensitive string
            // match.
            string[] allowedDevicesGuids = { 
                                                "c7af7b5a-36af-4818-90e6-b9aeedd7e421",
                                                "36ac99ef-4256-46e5-998c-6509d8430776",
                                                "1f78d7ac-b9c5-45da-9787-ebe69c32f6ee",
                                                "3d17d65c-0059-44ae-b06d-220c9669cf84",
                                                "f859c50c-6a6d-406d-a5a0-fc66bdd5d712",
                                                "ccc3e2fa-8e74-45ba-864b-4cc6765a5773",
                                                "88fb8010-ac7e-427d-87eb-f3f4b47e0c76",
                                                "cf2d69c5-ef41-479b-968f-ac1edbdc0da6",
                                                "118e6a48-c461-4b17-b1f7-da051462008d"
                                           };

            String[] usedDevicesArray = new String[usedDevices.Count];
            usedDevices.CopyTo(usedDevicesArray, 0);

            // Intersect also removes duplicate entries and keeps the order of usedDevices. An
            // empty input gives an empty list.
            allowedDevices.AddRange(usedDevicesArray.Intersect(allowedDevicesGuids).ToArray());

            return allowedDevices;

        }

        /// <summary>
        /// Waits for the end of the CCW UI thread.
        /// </summary>
        public void Wait()
        {
            // Blocks until any cali wizard thread, not only the one started by this object,
            // signals that it has finished.
            CaliWizardInvoker.CaliWizardSync.WaitOne();
        }
    }
}
