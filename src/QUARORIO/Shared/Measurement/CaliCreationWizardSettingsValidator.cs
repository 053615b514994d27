/*
 * Checks the Cali Creation Wizard settings in a fixed order and returns the first failure: the
 * print mode must be supported by the printer model, the paper type must match, the name must be 1
 * to 100 characters, a version and a measure device must be present, and the new output condition
 * must not clash with an existing OpenColor one. The constructor starts fetching the OpenColor
 * output conditions in the background. Validate waits for that fetch and retries once if it
 * failed. The fetched collection is kept in _ococc, which both GetOutputConditions and Validate
 * use.
 */
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.Shared.Measurement.Properties;
using System;
using System.Threading.Tasks;

namespace QUARORIO.Shared.Measurement
{
    [Log("CCW")]
    public class CaliCreationWizardSettingsValidator : TraceBase<CaliCreationWizardSettingsValidator>, ICaliCreationWizardSettingsValidator
    {
        private IOpenColorService _ocs;
        /// <summary>
        /// Started by the constructor; Validate reads its Result, so the first Validate call blocks
        /// until the initial fetch has finished.
        /// </summary>
        private Task<IQuarorioResult> _ococcRetrievalTask;
        private IPrinterTypePool _printerTypePool;
        /// <summary>
        /// Written by GetOutputConditions on the background task and again by any retry in
        /// Validate; Validate only iterates it after a fetch has reported success.
        /// </summary>
        private OpenColorOutputConditionCollection _ococc;

        /// <summary>
        /// Read by the first check in Validate, so it has to be assigned before Validate is called.
        /// </summary>
        public PrinterBase Printer { get; set; }

        public CaliCreationWizardSettingsValidator(IOpenColorService service, IPrinterTypePool printerTypePool)
        {
            // _ocs must be set before the task below starts, because GetOutputConditions reads it.
            _ocs = service;
            // The background fetch always uses the real connection (simulate false); only the
            // retry in Validate can use the simulated one.
            _ococcRetrievalTask = Task.Run(() => GetOutputConditions(false));
            _printerTypePool = printerTypePool;
        }

        /// <summary>
        /// Returns success only when the connection and the collection are both non-null and
        /// neither call reported an error text. An error text wins over a null check, and any
        /// exception is turned into an error result instead of being thrown.
        /// </summary>
        private IQuarorioResult GetOutputConditions(bool simulate)
        {
            try
            {
                string error;

                IOpenColorConnection openColorConnection = null;
                if (simulate)
                {
                    openColorConnection = _ocs.SimulateConnect(out error);
                    Trace(TraceLevels.Verbose, "SimulateConnect " + error);
                }
                else
                {
                    openColorConnection = _ocs.Connect(out error);
                    Trace(TraceLevels.Verbose, "Connect " + error);
                }

                if (!string.IsNullOrEmpty(error))
                {
                    return QuarorioResultFactory.GetCustomError(error);
                }
                if (openColorConnection == null)
                {
                    return QuarorioResultFactory.GetCustomError(Resources.CCW_FinalizeError_OpenColorConnection);
                }

                // _ococc is assigned before the error checks, so a failed call still overwrites
                // any collection fetched earlier.
                _ococc = openColorConnection.GetOutputConditions(out error);
                Trace(TraceLevels.Verbose, "GetOutputConditions " + error);
                if (!string.IsNullOrEmpty(error))
                {
                    return QuarorioResultFactory.GetCustomError(error);
                }
                if (_ococc == null)
                {
                    return QuarorioResultFactory.GetCustomError(Resources.CCW_FinalizeError_OpenColorConnection);
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                Trace(ex, "GetOutputConditions");
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// Performs validation on all settings in the Cali Creation Wizard. Returns an error result for invalid settings.
        /// </summary>
        public IQuarorioResult Validate(ICPSystem cpSystem, QUARORIO.Dialogs.CaliWizard.CaliCreationWizard.CalisetCreationSettings settings, bool ignoreOpenColor)
        {
            // Fails if the model capabilities are not an ICompatiblePrinterCalisetBindingProvider,
            // or if they reject the print mode GUID of the binding being created.
            if (!(cpSystem.SystemPools.PrinterTypePool.GetPrinterModelCapabilities(Printer.PrinterTypeID) is ICompatiblePrinterCalisetBindingProvider capabilities
                && capabilities.IsValidPrintMode4CCW(settings.PrinterCalisetBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid)))
            {
                return QuarorioResultFactory.GetCustomError(Resources.CCW_Validator_UnsupportedPrintMode);
            }

            if (Printer != null && Printer.Media.PaperType != settings.PrinterCalisetBinding.Media.PaperType)
            {
                return QuarorioResultFactory.GetCustomError(Resources.CCW_Validator_PaperTypeMismatch);
            }

            if (string.IsNullOrWhiteSpace(settings.CalisetCreationProperties.Name))
            {
                return QuarorioResultFactory.GetCustomError(Resources.CCW_Validator_CSName);
            }

            // A name of exactly 100 characters passes; 101 characters fails.
            if (settings.CalisetCreationProperties.Name.Length > 100)
            {
                return QuarorioResultFactory.GetCustomError(Resources.CCW_Validator_CSName_TooLong);
            }

            if (string.IsNullOrWhiteSpace(settings.CalisetCreationProperties.Version))
            {
                return QuarorioResultFactory.GetCustomError(Resources.CCW_Validator_CSVersion);
            }

            if (settings.CalisetCreationMeasurement.MeasureDevice == null)
            {
                return QuarorioResultFactory.GetCustomError(Resources.CCW_Validator_DeviceDetection);
            }

            //check OpenColor
            if (!_ococcRetrievalTask.Result.Succeeded)
            {
                // Reached only if the background fetch failed. With ignoreOpenColor the retry uses
                // the simulated connection, so a failed real connection can still pass. If the
                // background fetch succeeded, ignoreOpenColor has no effect.
                var ret = GetOutputConditions(ignoreOpenColor);
                if (!ret.Succeeded)
                {
                    return ret;
                }
            }

            // Stops at the first existing condition that causes an error or a warning, so any
            // later conditions are not checked.
            foreach (OpenColorOutputCondition ococc in _ococc.OutputConditions)
            {
                if (ococc.Name == settings.CalisetCreationProperties.OutputConditionName)
                {
                    return QuarorioResultFactory.GetCustomError(Resources.CCW_Validator_OCNameExists);
                }
                // Only conditions for the same paper type and printer model as the new binding are
                // compared further.
                if (ococc.PaperType.Value == settings.PrinterCalisetBinding.Media.PaperType && // same paper typeId
                    ococc.PrinterType.Value == settings.PrinterCalisetBinding.Model.PrinterTypeID) // same printer
                {
                    foreach (PrinterCalisetBindingXml pcbXml in ococc.creationParameters.PrinterCalisetBindingXmls)
                    {
                        // Each stored binding XML is loaded into a fresh binding of that model, so
                        // its print mode configuration can be compared with the one being created.
                        PrinterCalisetBinding pcb = _printerTypePool.CreatePrinterCalisetBindingFromType(ococc.PrinterType.Value);
                        pcb.SetXml(ococc.PaperType.Value, pcbXml.PrinterHardwareXml, pcbXml.PrinterSettingsXml);
                        // Only these two printer type IDs get the print mode and ink density
                        // comparison; other models with the same paper type pass here.
                        if (ococc.PrinterType.Value == new Guid("29694A1C-45B5-43D5-A812-C819C14773A8")
                            || ococc.PrinterType.Value == new Guid("2A5A72CC-E011-4559-8FFF-3E74C5391221"))
                        {
                            // The property lookup uses the runtime type of the stored
                            // configuration and is then applied to the new configuration as well.
                            // Each value is unboxed to int, so these properties must hold ints.
                            System.Type currentPrintMode = pcb.CurrentPrintmodeConfigurationForCaliset.GetType();
                            if (pcb.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid == settings.PrinterCalisetBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid)
                            {
                                int InkDensityofCMYKInOC = (int)currentPrintMode.GetProperty("InkDensity").GetValue(pcb.CurrentPrintmodeConfigurationForCaliset);
                                int InkDensityofCMYKInToBeCreated = (int)currentPrintMode.GetProperty("InkDensity").GetValue(settings.PrinterCalisetBinding.CurrentPrintmodeConfigurationForCaliset);

                                int InkDensityofWhiteInkInOC = (int)currentPrintMode.GetProperty("InkDensityWhite").GetValue(pcb.CurrentPrintmodeConfigurationForCaliset);
                                int InkDensityofWhiteInkInToBeCreated = (int)currentPrintMode.GetProperty("InkDensityWhite").GetValue(settings.PrinterCalisetBinding.CurrentPrintmodeConfigurationForCaliset);

                                int InkDensityofMetallicInInOC = (int)currentPrintMode.GetProperty("InkDensityMetal").GetValue(pcb.CurrentPrintmodeConfigurationForCaliset);
                                int InkDensityofMetallicInkToBeCreated = (int)currentPrintMode.GetProperty("InkDensityMetal").GetValue(settings.PrinterCalisetBinding.CurrentPrintmodeConfigurationForCaliset);

                                // If all three densities are equal, the result is an error; if any
                                // one differs, it is a warning. For example, equal CMYK and white
                                // densities with a different metallic density give the warning.
                                if (InkDensityofCMYKInOC == InkDensityofCMYKInToBeCreated && InkDensityofWhiteInkInOC == InkDensityofWhiteInkInToBeCreated && InkDensityofMetallicInInOC == InkDensityofMetallicInkToBeCreated)
                                { return QuarorioResultFactory.GetCustomError(Resources.CCW_Validator_OCPrintModeInksEqual); }
                                else
                                {
                                    return QuarorioResultFactory.GetCustomWarning((Resources.CCW_Validator_OCPrintModeEqual));
                                }
                            }
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }
    }
}
