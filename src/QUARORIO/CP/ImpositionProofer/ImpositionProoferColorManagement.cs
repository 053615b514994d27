/*
 * Supplies paths to the colour profiles and the calibration file used for imposition proofers, all
 * under the suite's app data folder. When a file is missing, each getter only traces an error and
 * still returns the path. Only GetPrinterICCProfile needs Init to have supplied a printer pool.
 */
namespace QUARORIO.CP.ImpositionProofer {
    using System;
    using System.IO;
    using global::BasicTools;
    using global::BasicTools.Logging;
    using QUARORIO.BasicTools;
    using QUARORIO.CP.Printer;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
    using QUARORIO.CPTypes.System;

    class ImpositionProoferColorManagement : TraceBase<ImpositionProoferColorManagement>, IImpositionProoferColorManagement {
        IPrinterPool _printerPool;
        public void Init(IPrinterPool printerPool) {
             _printerPool = printerPool;
        }
        #region Implementation of IImpositionProoferColorManagement
        /// <summary>
        /// Path to Linear.mx3, which the installer sets as each workflow printer entry's
        /// calibration.
        /// </summary>
        public string GetImpositionProoferCali()
        {
            string calibrationPath = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Profiles_Linear", "Linear.mx3");
            if (!File.Exists(calibrationPath)) {
                Trace(TraceLevels.Error, "Liner.mx3 is missing or moved.");
            }
            return calibrationPath;
        }

        /// <summary>
        /// For a proofer, uses the connection's custom ICC when the default ICC equals the
        /// localized 'Custom' text from either resource set, and otherwise uses the default ICC. An
        /// empty result, or a printer of another type, falls back to Default RGB.icm. Without Init
        /// it returns an empty string.
        /// </summary>
        public string GetPrinterICCProfile(Guid printerId) {
            string printerIccProfile = String.Empty;

            if (_printerPool == null) {
                Trace(TraceLevels.Error, "Error - ImpositionProoferColorManagement not initialised");
                return String.Empty;
            }

            PrinterBase impositionProofer = _printerPool.GetPrinter(printerId);

            if (impositionProofer.PrinterTypeID == ImpositionProoferInstallerBase.ImpositionProoferTypeId) {
                QUARORIO.CP.Printer.IPrinterSpoolerConnection openPrinterConnection = (QUARORIO.CP.Printer.IPrinterSpoolerConnection)impositionProofer.CurrentConnection;
                // Sets the thread language before the comparison below reads the localized
                // resource strings.
                LanguageUtil.SetThreadLanguage();

                if (openPrinterConnection.DefaultICC == QUARORIO.Localized.Resources.Properties.Resources.Custom
                    || openPrinterConnection.DefaultICC == CPTypes.Properties.Resources.QuarorioResultType_Custom) {
                    printerIccProfile = openPrinterConnection.CustomICC;
                } else {
                    printerIccProfile = openPrinterConnection.DefaultICC;
                }
            }

            if (String.IsNullOrEmpty(printerIccProfile)) {
                printerIccProfile = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Profiles_ICC", "Default RGB.icm");
            }

            if (!File.Exists(printerIccProfile)) {
                Trace(TraceLevels.Error, string.Format("{0} is missing or moved.", printerIccProfile));
            }

            return printerIccProfile;
        }

        /// <summary>
        /// Standard contone profile, which the installer sets on workflows that use MX profiles.
        /// </summary>
        public string GetStandardContone()
        {
            string standardContone = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Profiles_Linear", "CP_linear.mx4");
            if (!File.Exists(standardContone))
            {
                Trace(TraceLevels.Error, "CP_linear.mx4 is missing or moved.");
            }
            return standardContone;
        }

        /// <summary>
        /// Standard CMYK characterization profile, which the installer sets on workflows that use
        /// MX profiles.
        /// </summary>
        public string GetStandardICCCharacterization()
        {
            string standardIccProfile = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Profiles_ICC", "Default CMYK.icm");
            if (!File.Exists(standardIccProfile))
            {
                Trace(TraceLevels.Error, "Default CMYK.icm is missing or moved.");
            }
            return standardIccProfile;
        }
        #endregion
    }
}
