/*
 * Keeps the gamut files attached to a Standard's profiles intact across an XML export and import.
 * On export, AddGamutNodes reads each detail's Contone and DotProof profile paths from the XML. It
 * asks the profile interop for each profile's gamut file and writes every resulting path back as
 * extra elements inside that detail. On import, UpdateStandardProfilesGamutPaths takes the
 * standard object and the exported XML text. For each profile whose gamut reference points at a
 * missing file, it relinks that profile to one of the recorded files that still exists.
 * GetFullGamutFromNonMxc and FixGamutPath do the export-side lookup and path resolution, and the
 * OnJobChanged delegate carries messages out when not restoring.
 */
using System;
using System.Xml;
using QUARORIO.CP.Standard;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.System;
using System.Collections.Generic;
using QUARORIO.Db;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.ExportImport.CommonHelpers
{
    /// <summary>
    /// Every member is static and no fields are kept, so the only ordering is that export must
    /// write the elements that import later reads.
    /// </summary>
    public static class CommonStandardHelpers
    {
        /// <summary>
        /// Returns an empty string when the node is null or is not a Standard element; otherwise
        /// the lookup over the Detail children by caliID is left to
        /// CommonHelpers.GetNameOfCaliContainer.
        /// </summary>
        public static string GetCaliContainerName(XmlNode node, Guid caliID)
        {
            if(node == null || node.Name != "Standard")
                return string.Empty;
            
            return CommonHelpers.GetNameOfCaliContainer(node.SelectNodes("Details/Detail"), caliID);                    
        }

        /// <summary>
        /// Before export, appends the full gamut file paths of each detail's Contone and DotProof
        /// profiles as Original...ProfileGamutFile elements. UpdateStandardProfilesGamutPaths reads
        /// them back on import.
        /// </summary>
        public static void AddGamutNodes(XmlDocument xmlDoc, BackupRestoreLogItem logItem, bool isRestore, OnJobChanged onJobChanged, IExportImportSystem exportImportSystem)
        {
            // The path is taken from the document node, so the Standard element must be the
            // document element; import queries the same path.
            var xmlStandardDetails = xmlDoc.SelectNodes("Standard/Details/Detail");
            if (xmlStandardDetails != null)
                for (int i = 0; i < xmlStandardDetails.Count; i++)
                {
                    // Details without an MX child, or with an empty Contone or DotProof text, get
                    // no gamut elements.
                    var mx = xmlStandardDetails[i].SelectSingleNode("MX");
                    if (mx != null)
                    {
                        var contone = mx.SelectSingleNode("Contone");
                        if (contone != null)
                        {
                            if (!string.IsNullOrEmpty(contone.InnerText))
                            {
                                // One profile can yield several gamut files, so several sibling
                                // elements with the same name can be added.
                                foreach (var item in GetFullGamutFromNonMxc(contone.InnerText, logItem, isRestore, exportImportSystem, onJobChanged))
                                {
                                    // The empty namespace URI creates a plain, unqualified
                                    // element, which is what the import XPath looks for by name.
                                    var xmlElement = xmlDoc.CreateNode(XmlNodeType.Element, "OriginalContoneProfileGamutFile", "");
                                    xmlElement.InnerText = item;
                                    xmlStandardDetails[i].AppendChild(xmlElement);
                                }
                            }
                        }

                        var dotProof = mx.SelectSingleNode("DotProof");
                        if (dotProof != null)
                        {
                            if (!string.IsNullOrEmpty(dotProof.InnerText))
                            {
                                // The DotProof profile goes through the same lookup, but its
                                // results are written under a separate element name so import can
                                // tell the two apart.
                                foreach (var item in GetFullGamutFromNonMxc(dotProof.InnerText, logItem,isRestore,exportImportSystem, onJobChanged))
                                {
                                    var xmlElement = xmlDoc.CreateNode(XmlNodeType.Element, "OriginalDotProofProfileGamutFile", "");
                                    xmlElement.InnerText = item;
                                    xmlStandardDetails[i].AppendChild(xmlElement);
                                }
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// On import, for each detail whose profile exists but whose gamut file does not, picks an
        /// existing recorded gamut path and sets it on the profile. Errors are logged, never
        /// thrown, so one bad detail does not stop the rest.
        /// </summary>
        public static void UpdateStandardProfilesGamutPaths(IPrinterProfileAccess profileAccess, Standard backupStandard, string standardNodeXmlFiles)
        {
            // Each detail is handled on its own, Contone first and then DotProof; the two blocks
            // differ only in the element name read and in how a preferred file is chosen.
            foreach (var detail in backupStandard.GetDetails())
            {
                // Nothing is done unless the profile file itself is on disk, since the gamut is
                // set on that profile.
                if (detail.MxProperties != null && !string.IsNullOrEmpty(detail.MxProperties.ContoneProfile) && System.IO.File.Exists(detail.MxProperties.ContoneProfile))
                {
                    var profileGamutPath = string.Empty;
                    try
                    {
                        // If this throws, profileGamutPath stays empty and the check below skips
                        // this detail's Contone profile.
                        profileGamutPath = profileAccess.GetGammutFile(detail.MxProperties.ContoneProfile);
                    }
                    catch (Exception e)
                    {
                        global::BasicTools.Logging.Logging.LogException(e);
                    }
                    // Repair is tried only when the profile names a gamut file that is missing; a
                    // profile with no gamut, or one whose gamut exists, is left as it is.
                    if (!string.IsNullOrEmpty(profileGamutPath) && !System.IO.File.Exists(profileGamutPath))
                    {
                        XmlNodeList originalProfilePaths = null;
                        try
                        {
                            // The exported XML text is parsed again for every profile handled; a
                            // parse error is logged and leaves originalProfilePaths null, so
                            // nothing is set.
                            var newNode = new XmlDocument();
                            newNode.LoadXml(standardNodeXmlFiles);
                            // The ID is matched in both upper and lower case because XPath string
                            // comparison is case-sensitive and the exported casing can differ.
                            string xpath = "Standard/Details/Detail[ID='" + detail.ID.ToString().ToUpper() + "' or ID='" + detail.ID.ToString().ToLower() + "']/OriginalContoneProfileGamutFile";
                            originalProfilePaths = newNode.SelectNodes(xpath);
                        }
                        catch (Exception ex)
                        {
                            global::BasicTools.Logging.Logging.LogException(ex);
                        }
                        // Example of the choice: with recorded paths a.icc, b.csc and c.icc all
                        // present, b.csc is chosen; if b.csc is missing, the last existing one,
                        // c.icc, is used.
                        XmlNode workingPath = null;
                        if (originalProfilePaths != null)
                            foreach (XmlNode path in originalProfilePaths)
                            {
                                // Any existing file is kept as a fallback, but for the Contone
                                // profile a ".csc" file wins and ends the search.
                                if (System.IO.File.Exists(path.InnerText))
                                {
                                    workingPath = path;
                                    if (path.InnerText.ToLower().EndsWith(".csc"))
                                    {
                                        workingPath = path;
                                        break;
                                    }
                                }
                            }
                        // A failure in SetGammutFile is only logged, and the loop goes on to the
                        // DotProof profile and then to the next detail.
                        if (workingPath != null && System.IO.File.Exists(workingPath.InnerText))
                        {
                            try
                            {
                                profileAccess.SetGammutFile(detail.MxProperties.ContoneProfile, workingPath.InnerText);
                            }
                            catch (Exception ex)
                            {
                                global::BasicTools.Logging.Logging.LogException(ex);
                            }
                        }
                    }
                }

                // Same steps as for Contone, applied to the DotProof profile and its own recorded
                // elements.
                if (detail.MxProperties != null && !string.IsNullOrEmpty(detail.MxProperties.DotProofProfile) && System.IO.File.Exists(detail.MxProperties.DotProofProfile))
                {
                    string profileGamutPath = string.Empty;
                    try
                    {
                        profileGamutPath = profileAccess.GetGammutFile(detail.MxProperties.DotProofProfile);
                    }
                    catch (Exception e)
                    {
                        global::BasicTools.Logging.Logging.LogException(e);
                    }
                    if (!string.IsNullOrEmpty(profileGamutPath) && !System.IO.File.Exists(profileGamutPath))
                    {
                        XmlNodeList originalProfilePaths = null;
                        try
                        {
                            var newNode = new XmlDocument();
                            newNode.LoadXml(standardNodeXmlFiles);
                            string xpath = "Standard/Details/Detail[ID='" + detail.ID.ToString().ToUpper() + "' or ID='" + detail.ID.ToString().ToLower() + "']/OriginalDotProofProfileGamutFile";
                            originalProfilePaths = newNode.SelectNodes(xpath);
                        }
                        catch (Exception ex)
                        {
                            global::BasicTools.Logging.Logging.LogException(ex);
                        }
                        // GetExtension returns the extension with its dot, or an empty string when
                        // the current gamut path has none; in that case EndsWith matches at once
                        // and the first existing file is taken.
                        XmlNode workingPath = null;
                        if (originalProfilePaths != null)
                            foreach (XmlNode path in originalProfilePaths)
                            {
                                if (System.IO.File.Exists(path.InnerText))
                                {
                                    workingPath = path;
                                    // For the DotProof profile, the preferred file is the one
                                    // whose extension matches the current gamut path, rather than
                                    // ".csc".
                                    if (path.InnerText.ToLower().EndsWith(System.IO.Path.GetExtension(profileGamutPath)))
                                    {
                                        workingPath = path;
                                        break;
                                    }
                                }
                            }
                        if (workingPath != null && System.IO.File.Exists(workingPath.InnerText))
                        {
                            try
                            {
                                profileAccess.SetGammutFile(detail.MxProperties.DotProofProfile, workingPath.InnerText);
                            }
                            catch (Exception ex)
                            {
                                global::BasicTools.Logging.Logging.LogException(ex);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list for a ".mxc" profile, for an empty path, and when the gamut lookup
        /// fails or its file is missing. A missing file is reported to the restore log when
        /// isRestore is true, and otherwise through onJobChanged.
        /// </summary>
        private static IEnumerable<string> GetFullGamutFromNonMxc(string profilePath, BackupRestoreLogItem logItem, bool isRestore, IExportImportSystem exportImportSystem, OnJobChanged onJobChanged)
        {
            // Stays empty when the profile path is empty, ends in "mxc" in any casing (the dot is
            // not part of the check), or the lookup throws; each of these cases yields an empty
            // list.
            string gammut = string.Empty;

            if (!String.IsNullOrEmpty(profilePath) && !profilePath.EndsWith("mxc", StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    // A null result from GetGammutFile makes FixGamutPath throw on StartsWith;
                    // that exception is caught here and logged like any other lookup failure.
                    gammut = FixGamutPath(exportImportSystem.Interop.HFTools.ProfileAccess.GetGammutFile(profilePath), exportImportSystem.SystemDB.DBCommon);
                }
                catch (Exception e)
                {
                    global::BasicTools.Logging.Logging.LogException(e);
                }
                // A lookup that returns an empty path is not reported; only a named file that is
                // missing on disk is.
                if (!String.IsNullOrEmpty(gammut) && !System.IO.File.Exists(gammut))
                {
                    // In a restore, the message goes into logItem as a failed runtime error;
                    // otherwise onJobChanged receives the same text with the Error type, so each
                    // of the two is used only in its own branch.
                    if (isRestore)
                    {
                        var existBackupRestoreLogMessage = new BackupRestoreTaskLogMessage(new QuarorioResult(QuarorioResultCategory.Error, QuarorioResultType.Failed_Runtime), String.Format(QuarorioExportImportResource.QuarorioImportCaliSet_Exort_NotFoundFullGamutFile, gammut, profilePath));
                        logItem.LogMessages.Add(existBackupRestoreLogMessage);
                    }
                    else
                    {
                        onJobChanged(String.Format(QuarorioExportImportResource.QuarorioImportCaliSet_Exort_NotFoundFullGamutFile, gammut, profilePath), QuarorioExportImportMessageType.Error);
                    }
                    // The missing path is cleared so that no element is written for a file that
                    // cannot be exported.
                    gammut = String.Empty;
                }
            }
            
            if(string.IsNullOrEmpty(gammut))
                return new List<string>();
            
            // This method is not an iterator, so the lookup and any logging happen when it is
            // called, before the caller enumerates; which paths come back for an existing file is
            // decided by CommonHelpers.GetAllSupportedGamutFiles.
            return CommonHelpers.GetAllSupportedGamutFiles(gammut);
        }
        
        /// <summary>
        /// A path that begins with "." is treated as relative to the base data directory. Example:
        /// ".\gamut\x.csc" becomes the base data directory followed by "\gamut\x.csc".
        /// </summary>
        private static string FixGamutPath(string path, IDbCommon dbCommon)
        {
            // Only the first character is removed and no separator is added, so the result is well
            // formed only if the remainder begins with one; "..\x" would become the base directory
            // followed by ".\x".
            if (path.StartsWith("."))
            {
                path = path.Remove(0, 1);
                // Index 1 is the base directory and index 0 is the remainder, so the directory
                // comes first.
                path = String.Format("{1}{0}", path, CommonHelpers.ReadBaseDataDir(dbCommon));
            }
            return path;
        }

        /// <summary>
        /// Receives message text and its type during a non-restore export; GetFullGamutFromNonMxc
        /// calls it with the Error type for a missing gamut file.
        /// </summary>
        public delegate void OnJobChanged(string messsage, QuarorioExportImportMessageType messageType);
    }
}
