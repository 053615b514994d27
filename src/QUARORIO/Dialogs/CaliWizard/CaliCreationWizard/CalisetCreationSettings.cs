/*
 * Holds the wizard state for creating a calibration set for one printer binding: the name
 * properties, the measurement settings, and the print mode and printing direction last seen. The
 * constructor builds a first name from the current print mode configuration and records that
 * configuration's print mode GUID and BiDirectionActive value. GenerateCalisetName compares the
 * current values with those records. It builds a new name only when one of them has changed, so a
 * name edited in between is kept until then. Every generated name passes through
 * GetValidCaliSetName.
 */
namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    using QUARORIO.CP.Printer;
    using System;
    using System.IO;
    using System.Reflection;


    #region CalisetCreationSettings
    public class CalisetCreationSettings
    {
        private PrinterCalisetBinding _printerCalisetBinding;
        private CalisetCreationProperties _calisetCreationProperties;
        private CalisetCreationMeasurement _calisetCreationMeasurement;

        /// <summary>
        /// Stays empty when the configuration type has no BiDirectionActive property.
        /// </summary>
        private string _lastPrintingDirection = string.Empty;
        private Guid _lastPrintMode;

        public CalisetCreationSettings(PrinterCalisetBinding printerCalisetBinding)
        {
            _printerCalisetBinding = printerCalisetBinding;
            _calisetCreationProperties = new CalisetCreationProperties();
            _calisetCreationProperties.Name = GetValidCaliSetName(_printerCalisetBinding);
            _lastPrintMode = _printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid;
            // The property is looked up by reflection, so configuration types without it are
            // accepted. The cast expects its value to be a string.
            PropertyInfo info = _printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset.GetType().GetProperty("BiDirectionActive");
            if (info != null)
            {
                _lastPrintingDirection = (string) info.GetValue(_printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset);
            }  
            _calisetCreationMeasurement = new CalisetCreationMeasurement();
        }

        public void GenerateCalisetName()
        {
            string currentPrintingDirection = string.Empty;
            PropertyInfo info = _printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset.GetType().GetProperty("BiDirectionActive");
            if (info != null)
            {
                currentPrintingDirection = (string)info.GetValue(_printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset);
            }
            // Both checks can fire in one call. The name is then built twice from the same
            // binding, and the second result is the same as the first.
            if (_lastPrintingDirection != currentPrintingDirection)
            {
                _calisetCreationProperties.Name = GetValidCaliSetName(_printerCalisetBinding);
                _lastPrintingDirection = currentPrintingDirection;
            }

            if (_lastPrintMode != _printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid)
            {
                _calisetCreationProperties.Name = GetValidCaliSetName(_printerCalisetBinding);
                _lastPrintMode = _printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid;
            }
        }

        public virtual PrinterCalisetBinding PrinterCalisetBinding
        {
            get { return _printerCalisetBinding;}
        }

        public virtual CalisetCreationProperties CalisetCreationProperties
        {
            get { return _calisetCreationProperties; }
        }

        public virtual CalisetCreationMeasurement CalisetCreationMeasurement
        {
            get { return _calisetCreationMeasurement; }
        }

        /// <summary>
        /// Builds a name from the recommended prefix with every character that is invalid in a file
        /// name or path removed. "Glossy / Fast" first becomes "Glossy Fast", with no double space,
        /// and "A/B" becomes "AB". Characters in both invalid sets are handled twice, and the
        /// second pass finds nothing to remove.
        /// </summary>
        public static String GetValidCaliSetName(PrinterCalisetBinding pcb)
        {
            string name = pcb.CurrentPrintmodeConfigurationForCaliset.RecommendedCaliSetPrefix();

            //File can't contain: \ / : * ? " < > | " 
            string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());

            for (int i = 0; i < invalidChars.Length; i++)
            {
                char invalidChar = invalidChars[i];
                name = name.Replace(" " + invalidChar + " ", " "); // Remove an invalid char standing alone between spaces.
                name = name.Replace(invalidChar.ToString(), ""); // Remove all other occurrences of the invalid char.
            }

            return name;
        }
    }
    #endregion
}
