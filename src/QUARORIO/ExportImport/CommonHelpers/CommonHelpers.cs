using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Db;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.ExportImport.CommonHelpers
{
    /// <summary>
    /// Helpers that export/import and backup/restore share: marking file references in XML,
    /// the path acronyms of the system folders, and a few entity helpers.
    /// </summary>
    public static class CommonHelpers
    {
        private const string PathVariableId = "CPPathVariable";
        private const string ProofControlDataId = "ProofControlData";
        private const string BaseDirKey = "*FileSystem*";
        private const string ProofControlDataKey = "*ProofControlData*";
        private const string AttributeIsFolder = "IsFolder";

        /// <summary>Id of the 12" roll media size of the printers (the Fd id).</summary>
        private static readonly Guid Roll12MediaSizeId = new Guid("2af6d64e-5278-46b7-ad8f-9e16bf9fd992");
        private static readonly Guid InchUnit = new Guid("7075b751-7ee7-49fa-8ac1-9c8b120ddbc7");

        /// <summary>
        /// Marks node as (not) to be archived. The path of the node is made absolute where it is
        /// given relative to a system folder, so the file can be found when packing.
        /// </summary>
        public static void AddArchivedAttribute(XmlDocument xmlDoc, XmlNode node, bool isArchive, IPathTranslate pathTranslator)
        {
            if (node == null)
            {
                return;
            }

            if (isArchive && pathTranslator != null && !string.IsNullOrEmpty(node.InnerText))
            {
                string absolutePath = string.Empty;
                PathType pathType = PathType.Absolute;
                if (pathTranslator.TranslateToAbsolutePath(node.InnerText, ref absolutePath, ref pathType) && !string.IsNullOrEmpty(absolutePath))
                {
                    node.InnerText = absolutePath;
                }
            }

            SetAttribute(xmlDoc, node, QuarorioExportImportConstants.AttributeArchived, isArchive.ToString());
        }

        /// <summary>Marks node as holding the path of a folder (not of a file).</summary>
        public static void AddIsFolderAttribute(XmlDocument xmlDoc, XmlNode node, bool isFolder)
        {
            if (node == null)
            {
                return;
            }

            SetAttribute(xmlDoc, node, AttributeIsFolder, isFolder.ToString());
        }

        /// <summary>Removes the attributes the export put on the elements (archived, folder); the
        /// type attributes that the elements are read back by stay.</summary>
        public static void RemoveAllAttributes(XmlDocument xmlDoc)
        {
            foreach (XmlElement element in xmlDoc.SelectNodes("//*").Cast<XmlElement>())
            {
                element.RemoveAttribute(QuarorioExportImportConstants.AttributeArchived);
                element.RemoveAttribute(AttributeIsFolder);
            }
        }

        /// <summary>The folder of the program's data (the *FileSystem* path variable).</summary>
        public static string ReadBaseDataDir(IDbCommon dbCommon)
        {
            return ReadPathVariable(dbCommon, PathVariableId, BaseDirKey);
        }

        /// <summary>The folder of the proof control data (the *ProofControlData* path variable).</summary>
        public static string ReadProofControlDataDir(IDbCommon dbCommon)
        {
            return ReadPathVariable(dbCommon, ProofControlDataId, ProofControlDataKey);
        }

        /// <summary>Turns a path that starts with the base folder acronym into one in the base folder of this system.</summary>
        public static string ReplaceAcronymWithBaseDir(string path, IDbCommon dbCommon)
        {
            if (string.IsNullOrEmpty(path) || !path.StartsWith(QuarorioExportImportConstants.BaseDirAcronym, StringComparison.OrdinalIgnoreCase))
            {
                return path;
            }

            return Path.Combine(ReadBaseDataDir(dbCommon), path.Substring(QuarorioExportImportConstants.BaseDirAcronym.Length));
        }

        /// <summary>Creates the folder where it does not exist; false where it cannot be created.</summary>
        public static bool RestoreFolder(DirectoryInfo directoryInfo)
        {
            try
            {
                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                }
                return true;
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                return false;
            }
        }

        /// <summary>Name of the calibration set with the given id among the standard details' calibration sets.</summary>
        public static string GetNameOfCaliContainer(XmlNodeList detailNodes, Guid caliId)
        {
            if (detailNodes == null)
            {
                return string.Empty;
            }

            foreach (XmlNode detailNode in detailNodes)
            {
                foreach (XmlNode caliNode in detailNode.SelectNodes(".//CaliContainer"))
                {
                    XmlNode idNode = caliNode.SelectSingleNode("ID");
                    XmlNode nameNode = caliNode.SelectSingleNode("Name");
                    Guid id;
                    if (idNode != null && nameNode != null && Guid.TryParse(idNode.InnerText, out id) && id == caliId)
                    {
                        return nameNode.InnerText;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>The 12" roll media size, which printers refer to without it being in the export.</summary>
        public static PaperSizeSettings CreateRol12MediaSize()
        {
            return new PaperSizeSettings(Roll12MediaSizeId, "12\" Roll", true, 12.0, 0.0, InchUnit);
        }

        /// <summary>Writes the 12" roll media size into the database.</summary>
        public static void AddRol12MediaSize(IDbGUI dbGui)
        {
            string errorXml;
            if (!dbGui.UpdatePaperSizes(new List<PaperSizeSettings> { CreateRol12MediaSize() }, out errorXml))
            {
                global::BasicTools.Logging.Logging.LogMessage(errorXml);
            }
        }

        /// <summary>
        /// The gamut file and the files of the same name beside it that belong to it (the gamut
        /// files of other kinds, which differ in extension only), as far as they exist.
        /// </summary>
        public static List<string> GetAllSupportedGamutFiles(string gamutFile)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(gamutFile) || !File.Exists(gamutFile))
            {
                return result;
            }

            result.Add(gamutFile);
            string directory = Path.GetDirectoryName(gamutFile);
            string name = Path.GetFileNameWithoutExtension(gamutFile);
            foreach (string file in Directory.GetFiles(directory, name + ".*"))
            {
                if (!result.Contains(file, StringComparer.OrdinalIgnoreCase))
                {
                    result.Add(file);
                }
            }

            return result;
        }

        private static string ReadPathVariable(IDbCommon dbCommon, string id, string key)
        {
            string value;
            if (dbCommon == null || !dbCommon.ReadDbInfo(id, key, out value) || value == null)
            {
                return string.Empty;
            }
            return value;
        }

        private static void SetAttribute(XmlDocument xmlDoc, XmlNode node, string name, string value)
        {
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                attribute = (node.OwnerDocument ?? xmlDoc).CreateAttribute(name);
                node.Attributes.Append(attribute);
            }
            attribute.Value = value;
        }
    }
}
