using System;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs.CaliWizard.CaliCreationWizard;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// The controller of the calibration set creation wizard: the settings of the new calibration
    /// set (printer binding, name, measurement device), the visual validation print, the
    /// measurement of the creation chart and the finalization that makes and installs the set.
    /// </summary>
    [CLSCompliant(false)]
    public class CaliCreationWizardController : CaliWizardBaseController, ICaliCreationWizardController
    {
        private readonly ICPSystem _cpSystem;
        private CalisetCreationSettings _calisetCreationSettings;
        private CaliCreationWizardSettingsValidator _settingsValidator;
        private CaliCreationWizardFinalize _finalization;
        private IVisualValidationStep _visualValidation;
        private CaliContainer _pendingCaliContainer;

        public CaliCreationWizardController(ICPSystem cpSystem)
            : base(cpSystem)
        {
            _cpSystem = cpSystem;
        }

        #region Properties

        public Guid PaperTypeId { get; set; }

        public CalisetCreationSettings CalisetCreationSettings
        {
            get { return _calisetCreationSettings; }
        }

        public QUARORIOPropertyItemCollection AllowedDevices { get; set; }

        public bool IgnoreOpenColor { get; set; }

        public IVisualValidationStep VisualValidation
        {
            get { return _visualValidation; }
        }

        public ICaliCreationWizardFinalize Finalization
        {
            get { return _finalization; }
        }

        /// <summary>
        /// The calibration set being created, made from the settings when the visual validation
        /// starts; null before.
        /// </summary>
        public CaliContainer PendingCaliContainer
        {
            get { return _pendingCaliContainer; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the wizard afresh: empty history, settings taken from the printer's current
        /// hardware and settings with the chosen paper, no visual validation and a new finalization.
        /// </summary>
        public void InitController()
        {
            ActionHistoryStack.Clear();
            if (_visualValidation is IDisposable)
            {
                ((IDisposable)_visualValidation).Dispose();
            }
            _visualValidation = null;
            _pendingCaliContainer = null;

            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(PrinterId);
            PrinterCalisetBinding binding = _cpSystem.SystemPools.PrinterTypePool.CreatePrinterCalisetBindingFromType(printer.PrinterTypeID);
            binding.SetXml(PaperTypeId, printer.GetHardwareXml(), printer.GetSettingsXml());
            _calisetCreationSettings = new CalisetCreationSettings(binding);

            _settingsValidator = new CaliCreationWizardSettingsValidator(_cpSystem.OpenColorService, _cpSystem.SystemPools.PrinterTypePool);
            _settingsValidator.Printer = printer;
            _finalization = new CaliCreationWizardFinalize(_cpSystem);
        }

        public IQuarorioResult ValidateSettings()
        {
            return _settingsValidator.Validate(_cpSystem, _calisetCreationSettings, IgnoreOpenColor);
        }

        /// <summary>
        /// Makes the pending calibration set from the settings and the visual validation step that
        /// prints with the wizard's input profile. False when the step cannot be made.
        /// </summary>
        public bool InitVisualValidation()
        {
            try
            {
                _pendingCaliContainer = CreatePendingCaliContainer();

                PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(PrinterId);
                CaliType caliType = printer.CurrentPrintmodeConfigurationForCaliset != null
                    ? printer.CurrentPrintmodeConfigurationForCaliset.GetRequiredCalibrationType() : CaliType.Process;
                string inputProfile;
                string outputProfile;
                Factory.GetProfileNames(out inputProfile, out outputProfile, caliType, MeasureDevice);
                _visualValidation = ((IVisualValidationStepFactory)Factory).CreateVisualValidationStep(inputProfile);
                return _visualValidation != null;
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Creates the calibration set from the settings and the measured chart in the background;
        /// its progress is reported through Finalization.
        /// </summary>
        public void StartFinalization()
        {
            if (_pendingCaliContainer == null)
            {
                _pendingCaliContainer = CreatePendingCaliContainer();
            }
            _finalization.Init(_calisetCreationSettings, MeasureStep.Chart, _pendingCaliContainer, PrinterId, IgnoreOpenColor);
            _finalization.StartAsync();
        }

        /// <summary>
        /// A calibration set named as the settings say, whose master binding is the printer type
        /// with the paper, hardware and settings chosen in the wizard.
        /// </summary>
        private CaliContainer CreatePendingCaliContainer()
        {
            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(PrinterId);
            PrinterCalisetBinding binding = _calisetCreationSettings.PrinterCalisetBinding;

            CaliContainer caliContainer = new CaliContainer();
            caliContainer.Name = _calisetCreationSettings.CalisetCreationProperties.Name;
            caliContainer.Version = _calisetCreationSettings.CalisetCreationProperties.Version;
            caliContainer.Description = _calisetCreationSettings.CalisetCreationProperties.Comment;

            CaliContainer.Binding master = caliContainer.Bindings[0];
            master.PrinterType = printer.PrinterTypeID;
            master.PaperType = binding.Media.PaperType;
            master.Hardware = binding.GetHardwareXml();
            master.Settings = binding.GetSettingsXml();
            return caliContainer;
        }

        #endregion
    }
}
