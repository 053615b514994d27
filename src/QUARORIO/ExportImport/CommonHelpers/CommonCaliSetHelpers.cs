using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.ExportImport.CommonHelpers
{
    /// <summary>
    /// Helpers for the files of calibration sets that export/import and backup/restore share: the
    /// full gamut files of the calibrations and the prelinearization files of the set.
    /// </summary>
    public static class CommonCaliSetHelpers
    {
        private const string MxcExtension = ".mxc";

        /// <summary>
        /// Adds an OriginalFullGamutFile node for each gamut file of the initial calibration of
        /// every detail of the calibration set XML.
        /// </summary>
        public static void AddGamutNodes(IPrinterProfileAccess profileAccess, XmlDocument caliContainerXml, BackupRestoreLogItem logItem, bool isRestore, string baseDataDir)
        {
            XmlNodeList detailNodes = caliContainerXml.SelectNodes(QuarorioExportImportConstants.CaliSetRootElement + "/" + QuarorioExportImportConstants.CaliSetDetailsInnerRootElement);
            if (detailNodes == null)
            {
                return;
            }

            foreach (XmlNode detailNode in detailNodes)
            {
                XmlNode initialCalibration = detailNode.SelectSingleNode(QuarorioExportImportConstants.InitialCalibrationElement);
                if (initialCalibration == null || string.IsNullOrEmpty(initialCalibration.InnerText))
                {
                    continue;
                }

                foreach (string gamutFile in GetFullGamutsFromCalibration(profileAccess, initialCalibration.InnerText, logItem, isRestore, baseDataDir))
                {
                    XmlNode gamutNode = caliContainerXml.CreateNode(XmlNodeType.Element, QuarorioExportImportConstants.OriginalFullGamutFileElement, string.Empty);
                    gamutNode.InnerText = gamutFile;
                    detailNode.AppendChild(gamutNode);
                }
            }
        }

        /// <summary>
        /// Adds the prelinearization files of the set (beside its printer ICC) that exist as nodes
        /// of the calibration set XML.
        /// </summary>
        public static void AddPrelinearizationFiles(XmlDocument caliContainerXml, CaliContainer caliContainer)
        {
            XmlNode caliContainerNode = caliContainerXml.SelectSingleNode(QuarorioExportImportConstants.CaliSetRootElement);
            if (caliContainerNode == null || caliContainer == null || string.IsNullOrEmpty(caliContainer.PrinterICC))
            {
                return;
            }

            string directory = Path.GetDirectoryName(caliContainer.PrinterICC);
            if (string.IsNullOrEmpty(directory))
            {
                return;
            }

            AddFileNode(caliContainerXml, caliContainerNode, QuarorioExportImportConstants.PrelinearizationRGBFileNameElement, Path.Combine(directory, QuarorioExportImportConstants.PrelinearizationRGBFileName));
            AddFileNode(caliContainerXml, caliContainerNode, QuarorioExportImportConstants.PrelinearizationOGFileNameElement, Path.Combine(directory, QuarorioExportImportConstants.PrelinearizationOGFileName));
            AddFileNode(caliContainerXml, caliContainerNode, QuarorioExportImportConstants.PrelinearizationOGVFileNameElement, Path.Combine(directory, QuarorioExportImportConstants.PrelinearizationOGVFileName));
            AddFileNode(caliContainerXml, caliContainerNode, QuarorioExportImportConstants.PrelinearizationWhiteFileNameElement, Path.Combine(directory, QuarorioExportImportConstants.PrelinearizationWhiteFileName));
        }

        /// <summary>
        /// After an import or restore, lets the initial calibration of every detail of the set
        /// refer to a gamut file that exists on this system (one of its restored gamut files).
        /// </summary>
        public static void UpdateInitialCalibration(IPrinterProfileAccess profileAccess, XmlNode caliContainerNode, BackupRestoreLogItem logItem, bool isRestore, string baseDataDir)
        {
            if (caliContainerNode == null)
            {
                return;
            }

            foreach (XmlNode detailNode in caliContainerNode.SelectNodes(QuarorioExportImportConstants.CaliSetDetailsInnerRootElement))
            {
                XmlNode initialCalibration = detailNode.SelectSingleNode(QuarorioExportImportConstants.InitialCalibrationElement);
                if (initialCalibration == null || string.IsNullOrEmpty(initialCalibration.InnerText) || !File.Exists(initialCalibration.InnerText))
                {
                    continue;
                }

                List<string> gamutFiles = new List<string>();
                foreach (XmlNode gamutNode in detailNode.SelectNodes(QuarorioExportImportConstants.OriginalFullGamutFileElement + "|" + QuarorioExportImportConstants.FullGamutFileElement + "|" + QuarorioExportImportConstants.AdditionalFullGamutFileElement))
                {
                    if (!string.IsNullOrEmpty(gamutNode.InnerText) && File.Exists(gamutNode.InnerText) && !gamutFiles.Contains(gamutNode.InnerText))
                    {
                        gamutFiles.Add(gamutNode.InnerText);
                    }
                }

                string gamutFile = GetFinalGamutFilePath(profileAccess, initialCalibration.InnerText, gamutFiles, logItem, isRestore, baseDataDir);
                if (!string.IsNullOrEmpty(gamutFile))
                {
                    CheckGamutFilePath(profileAccess, initialCalibration.InnerText, gamutFile, logItem, isRestore, baseDataDir);
                }
            }
        }

        /// <summary>
        /// The gamut files of a calibration (none for an .mxc calibration). A gamut file that the
        /// calibration names but that is missing is logged (restore) and left out.
        /// </summary>
        public static IEnumerable<string> GetFullGamutsFromCalibration(IPrinterProfileAccess profileAccess, string calibrationPath, BackupRestoreLogItem logItem, bool isRestore, string baseDataDir)
        {
            if (string.IsNullOrEmpty(calibrationPath) || calibrationPath.EndsWith(MxcExtension, StringComparison.InvariantCultureIgnoreCase))
            {
                return new List<string>();
            }

            string gamutFile = ReadGamutFile(profileAccess, calibrationPath, baseDataDir);
            if (!string.IsNullOrEmpty(gamutFile) && !File.Exists(gamutFile))
            {
                Log(logItem, isRestore, string.Format(QuarorioExportImportResource.QuarorioImportCaliSet_Exort_NotFoundFullGamutFile, gamutFile, calibrationPath));
                gamutFile = string.Empty;
            }

            if (string.IsNullOrEmpty(gamutFile))
            {
                return new List<string>();
            }

            return CommonHelpers.GetAllSupportedGamutFiles(gamutFile);
        }

        /// <summary>
        /// Chooses among the existing gamut files the one for the calibration: the one with the
        /// name and extension the calibration names, else one with its extension, else the first.
        /// Empty where there is none.
        /// </summary>
        public static string GetFinalGamutFilePath(IPrinterProfileAccess profileAccess, string calibrationPath, List<string> gamutFiles, BackupRestoreLogItem logItem, bool isRestore, string baseDataDir)
        {
            List<string> existing = gamutFiles == null ? new List<string>() : gamutFiles.Where(File.Exists).ToList();
            if (existing.Count == 0)
            {
                return string.Empty;
            }

            string currentGamutFile = ReadGamutFile(profileAccess, calibrationPath, baseDataDir);
            if (!string.IsNullOrEmpty(currentGamutFile))
            {
                string name = Path.GetFileName(currentGamutFile);
                string match = existing.FirstOrDefault(file => string.Equals(Path.GetFileName(file), name, StringComparison.OrdinalIgnoreCase));
                if (match != null)
                {
                    return match;
                }

                string extension = Path.GetExtension(currentGamutFile);
                match = existing.FirstOrDefault(file => string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase));
                if (match != null)
                {
                    return match;
                }
            }

            return existing[0];
        }

        /// <summary>
        /// Lets the calibration refer to gamutFile where the gamut file it names does not exist
        /// or is another one; a failure is logged.
        /// </summary>
        public static void CheckGamutFilePath(IPrinterProfileAccess profileAccess, string calibrationFile, string gamutFile, BackupRestoreLogItem logItem, bool isRestore, string baseDataDir)
        {
            if (string.IsNullOrEmpty(calibrationFile) || string.IsNullOrEmpty(gamutFile) || !File.Exists(calibrationFile) || !File.Exists(gamutFile))
            {
                return;
            }

            string currentGamutFile = ReadGamutFile(profileAccess, calibrationFile, baseDataDir);
            if (!string.IsNullOrEmpty(currentGamutFile) && File.Exists(currentGamutFile) &&
                string.Equals(Path.GetFullPath(currentGamutFile), Path.GetFullPath(gamutFile), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            try
            {
                profileAccess.SetGammutFile(calibrationFile, gamutFile);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                Log(logItem, isRestore, string.Format(QuarorioExportImportResource.QuarorioImportCaliSet_Exort_NotFoundFullGamutFile, gamutFile, calibrationFile));
            }
        }

        /// <summary>The gamut file the calibration names; a path starting with "." is relative to the base data folder.</summary>
        private static string ReadGamutFile(IPrinterProfileAccess profileAccess, string calibrationPath, string baseDataDir)
        {
            string gamutFile = string.Empty;
            try
            {
                gamutFile = profileAccess.GetGammutFile(calibrationPath);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            if (!string.IsNullOrEmpty(gamutFile) && gamutFile.StartsWith("."))
            {
                gamutFile = string.Format("{1}{0}", gamutFile.Remove(0, 1), baseDataDir);
            }
            return gamutFile;
        }

        private static void AddFileNode(XmlDocument xmlDoc, XmlNode parent, string elementName, string filePath)
        {
            if (!File.Exists(filePath) || parent.SelectSingleNode(elementName) != null)
            {
                return;
            }

            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, elementName, string.Empty);
            node.InnerText = filePath;
            parent.AppendChild(node);
        }

        private static void Log(BackupRestoreLogItem logItem, bool isRestore, string message)
        {
            if (isRestore && logItem != null)
            {
                logItem.LogMessages.Add(new BackupRestoreTaskLogMessage(new QuarorioResult(QuarorioResultCategory.Warning, QuarorioResultType.UnspecWarning), message));
            }
            else
            {
                global::BasicTools.Logging.Logging.LogMessage(message);
            }
        }
    }
}
