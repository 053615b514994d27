/*
 * Backs up all hotfolders into one Hotfolders XML document, and restores them and their folders
 * from an EnvironmentBackup document. Backup gets each hotfolder's XML from the workflow accessor
 * and tags its Path, PPDFile and cleanup DestinationFolder nodes with folder, archived and
 * original-path attributes. It then joins the results under one root. RestoreFolders and Restore
 * both read the Hotfolder nodes. Restore skips imposition-proofer hotfolders when no license is
 * available, rebuilds each hotfolder object and points its PPD file at a matching file in the PPD
 * pool. It then pushes every rebuilt hotfolder into the hotfolder pool, with rebuilding taking
 * progress 0 to 50 and the pool updates 50 to 100.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.CPTypes.ExportImport;
using BasicTools.Logging;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    /// <summary>
    /// Task for hotfolders; it uses the inherited log item, the system object and the logging,
    /// progress and path-attribute helpers.
    /// </summary>
    public class QuarorioBackupRestoreHotfolder : QuarorioBaseBackupRestoreTask
    {
        #region Constructor

        public QuarorioBackupRestoreHotfolder(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, removedEntitiesHandler)
        {
            _logItem.TaskName = Resources.SysBcpRst_Hotfolder_task_name;
        }

        #endregion

        #region IBackupRestoreTask methods

        public override XmlDocument Backup()
        {
            OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));

            List<string> hotfoldersList = new List<string>();
            // A null array from the pool is tolerated: the loop is skipped and an empty Hotfolders
            // root is returned.
            IHotfolder[] hotfolderCollection = _cpSystem.SystemPools.HotfolderPool.GetAllHotfolders();

            StringBuilder sb = new StringBuilder();

            if (hotfolderCollection != null)
            {
                for (int hotfolderIdx = 0; hotfolderIdx < hotfolderCollection.Length; hotfolderIdx++)
                {
                    string hotfolderXmlStr = string.Empty;
                    // The accessor fills hotfolderXmlStr through an out parameter. The string is
                    // loaded as a document whose root is expected to be a Hotfolder element, which
                    // UpdateFilePaths relies on.
                    _cpSystem.WorkflowAccessor.GetWorkflowElementXml(
                        "QUARORIO.Types.IHotfolder", hotfolderCollection[hotfolderIdx], out hotfolderXmlStr);

                    // restore all paths and update the file paths
                    XmlDocument hotfolderXdoc = new XmlDocument();
                    hotfolderXdoc.LoadXml(hotfolderXmlStr);
                    UpdateFilePaths(hotfolderXdoc);

                    // concatenate the hotfolders
                    sb.Append(hotfolderXdoc.DocumentElement.OuterXml);

                    // keep information for final success message
                    hotfoldersList.Add(
                        string.Format(Resources.HotfolderNameAndId, hotfolderCollection[hotfolderIdx].Name, hotfolderCollection[hotfolderIdx].ID));

                    // report progress
                    CalculateProgress(0, 100, (((double)(hotfolderIdx + 1) / (double)hotfolderCollection.Length) * 100));
                }
            }

            // create final xml document
            XmlDocument xdocFinal = new XmlDocument();
            // The element is created without a namespace, so plain-name XPath queries such as the
            // ones in Restore can match it.
            XmlNode hotfoldersFinalXmlNode = xdocFinal.CreateNode(XmlNodeType.Element,
               "Hotfolders", string.Empty);
            // Setting InnerXml parses the joined Hotfolder elements into children of the new root;
            // the joined string has no single root, so it could not be loaded as a document by
            // itself.
            hotfoldersFinalXmlNode.InnerXml = sb.ToString();
            xdocFinal.AppendChild(hotfoldersFinalXmlNode);

            LogSuccess(Resources.SysBcpRst_Hotfolder_Bcp_success_msg);
            _logItem.TaskResult = CheckLogItemFinalResult();
            OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, hotfoldersList));
            return xdocFinal;
        }


        /// <summary>
        /// Restores archived folders for every Hotfolder node; failures are collected in the list
        /// passed in, for the caller.
        /// </summary>
        public override void RestoreFolders(XmlDocument restoreXmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
            // restore all folders form backup
            XmlNodeList hotfolderXmlNodes = restoreXmlDoc.SelectNodes("EnvironmentBackup/Hotfolders/Hotfolder");
            if ((hotfolderXmlNodes != null) && (hotfolderXmlNodes.Count != 0))
            {
                foreach (XmlNode xmlNode in hotfolderXmlNodes)
                {
                    RestoreArchivedFolders(xmlNode, unrestorableFoldersNodeList);
                }
            }
        }

        public override bool Restore(XmlDocument restoreXmlDoc)
        {
            CalculateProgress(0, 100, 0);

            List<string> items = new List<string>();
            bool success = restoreXmlDoc != null;
            bool allSucceeded = true;
            if (success)
            {
                List<IHotfolder> hotfoldersList = new List<IHotfolder>();

                XmlNodeList hotfolderXmlNodes = restoreXmlDoc.SelectNodes("EnvironmentBackup/Hotfolders/Hotfolder");
                if ((hotfolderXmlNodes != null) && (hotfolderXmlNodes.Count != 0))
                {
                    for (int hotfolderIdx = 0; hotfolderIdx < hotfolderXmlNodes.Count; hotfolderIdx++)
                    {
                        XmlNode hotfolderNode = hotfolderXmlNodes[hotfolderIdx];
                        // A missing HotfolderType node lets the hotfolder through. A present one
                        // is parsed with Enum.Parse, which throws on text that names no
                        // HotfolderType value. Hotfolders that fail the license check are skipped
                        // without any log entry.
                        XmlNode hotfolderTypeNode = hotfolderNode.SelectSingleNode("HotfolderType");
                        // check if the hotfolder is specific to DO, in which case assure it exists
                        if (hotfolderTypeNode == null 
                            || ((HotfolderType)Enum.Parse(typeof(HotfolderType), hotfolderTypeNode.InnerText) != HotfolderType.ImpositionProoferImport
                            || _cpSystem.ProductInfo.IsImpositionProoferLicenseAvailable()))
                        {
                            // prepare for restore hotfolder file
                            if (!String.IsNullOrEmpty(hotfolderNode.OuterXml))
                            {
                                IWorkflowElement newWorkflowElement;
                                // The accessor turns the node's XML back into a workflow element;
                                // a null result means the XML could not be rebuilt.
                                _cpSystem.WorkflowAccessor.GetWorkflowElement("QUARORIO.Types.IHotfolder",
                                    hotfolderNode.OuterXml, out newWorkflowElement);
                                if (newWorkflowElement != null)
                                {
                                    // The hotfolder joins the update list before its PPD check, so
                                    // it is pushed to the pool even when no matching PPD file is
                                    // found.
                                    hotfoldersList.Add((IHotfolder)newWorkflowElement);

                                    // check PPD file
                                    success = CheckPPDFile((IHotfolder)newWorkflowElement);
                                    // success is overwritten by every PPD check, so the return
                                    // value follows the check of the last rebuilt hotfolder, while
                                    // allSucceeded keeps every failure for the summary error.
                                    if (!success)
                                    {
                                        allSucceeded = false;
                                        LogError(Resources.SysBcpRst_Hotfolder_noPPDfile_msg);
                                    }
                                }
                                else
                                {
                                    LogError(Resources.SysBcpRst_Hotfolder_unableToRestore_msg);
                                    allSucceeded = false;
                                }
                            }
                            else
                            {
                                // An empty OuterXml counts as a failure but logs no message of its
                                // own.
                                allSucceeded = false;
                            }
                            // Progress is only reported for hotfolders that passed the type check,
                            // so when some are skipped the first pass can end below 50.
                            CalculateProgress(0, 50, hotfolderXmlNodes.Count, hotfolderIdx);
                        }
                    }

                    // check if all backup hotfolders were restored
                    if (!allSucceeded)
                    {
                        // One summary error covers every hotfolder that could not be rebuilt or
                        // had no PPD match.
                        LogError(Resources.SysBcpRst_Hotfolder_Rst_failed_msg);
                    }
                }
                else
                {
                    // With no Hotfolder nodes the update loop below runs zero times and success
                    // stays true.
                    LogSuccess(Resources.SysBcpRst_Hotfolders_Rst_zeroHffound_msg);
                }

                // update hotfolders
                for (int hotfolderIdx = 0; hotfolderIdx < hotfoldersList.Count; hotfolderIdx++)
                {
                    // Each hotfolder is updated on its own. Any result category other than Success
                    // logs an error with the hotfolder's name, and the loop goes on without
                    // changing the returned value.
                    if (this._cpSystem.SystemPools.HotfolderPool.UpdateHotfolderPool(hotfoldersList[hotfolderIdx]).Category != QuarorioResultCategory.Success)
                    {
                        // Fallback name, used when the list holds a null entry.
                        System.String hotfolderName = Resources.SysBcpRst_Hotfolders_Rst_unknownHFname;
                        if (hotfoldersList[hotfolderIdx] != null)
                        {
                            // try to get the hotfolder name
                            hotfolderName = hotfoldersList[hotfolderIdx].Name;                            
                        }
                        LogError(Resources.SysBcpRst_Hotfolders_error_restoring_msg + hotfolderName);
                    }
                    else
                    {                        
                        LogSuccess(Resources.SysBcpRst_Hotfolders_hf_restored_msg + hotfoldersList[hotfolderIdx].Name);
                    }
                    // Maps the update pass into the 50 to 100 range.
                    CalculateProgress(50, 100, hotfoldersList.Count, hotfolderIdx);
                }
            }
            _logItem.TaskResult = CheckLogItemFinalResult();
            CalculateProgress(0, 100, 100);
            OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, items));
            // False for a null document or when the last PPD check failed; failures to rebuild or
            // to update the pool show only in the log.
            return success;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Works on a document whose root is a single Hotfolder element, so the Hotfolder query
        /// selects at most that root. For the hotfolder Path, its PPDFile and any
        /// CleanupBackupParams/DestinationFolder it replaces the base directory, then adds
        /// isFolder, archived and original-path attributes. Only the PPD file is marked archived.
        /// </summary>
        private void UpdateFilePaths(XmlDocument xmlDoc)
        {
            // needs the Hotfolder node
            XmlNodeList hfFoldersNodesList = xmlDoc.SelectNodes("Hotfolder");
           
            for (int i = 0; i < hfFoldersNodesList.Count; i++)
            {
                XmlNode xmlNode = hfFoldersNodesList[i].SelectSingleNode("Path");
                // A missing Path or PPDFile element is skipped, so a hotfolder without a PPD file
                // is backed up without one.
                if (xmlNode != null)
                {
                    // replace base directory
                    string updatedHFPath = ReplaceBaseDirWithAcronym(xmlNode.InnerText);

                    // add isFolder attribute for hotfolders
                    CommonHelpers.CommonHelpers.AddIsFolderAttribute(xmlDoc, xmlNode, true);

                    // add archived attribute (hotfolder folders are not archived)
                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, xmlNode, false, _cpSystem.PathTranslator);

                    // add OriginalFilePath attribute
                    AddOriginalFilePathAttribute(xmlDoc, xmlNode, updatedHFPath);
                }

                // PPD file. Note: a hotfolder may have just one
                XmlNode ppdFileXmlNode = hfFoldersNodesList[i].SelectSingleNode("PPDFile");
                if (ppdFileXmlNode != null)
                {
                    // replace base directory
                    string updatedPPDFilePath = ReplaceBaseDirWithAcronym(ppdFileXmlNode.InnerText);

                    // add isFolder attribute
                    CommonHelpers.CommonHelpers.AddIsFolderAttribute(xmlDoc, ppdFileXmlNode, false);

                    // PPD files are archived
                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, ppdFileXmlNode, true, _cpSystem.PathTranslator);

                    // add OriginalFilePath attribute
                    AddOriginalFilePathAttribute(xmlDoc, ppdFileXmlNode, updatedPPDFilePath);
                }                    
            }

            // needs the whole xml doc
            // search for destination folder inside the step (only for the cleanup action)
            // if found, apply the same logic for it
            XmlNodeList hfDestFolderList = xmlDoc.SelectNodes("Hotfolder/CleanupBackupParams");
            // Cleanup parameters are searched in the whole document apart from the loop above, and
            // each DestinationFolder gets the same folder treatment as the hotfolder Path.
            for (int i = 0; i < hfDestFolderList.Count; i++)
            {
                XmlNode xmlNode = hfDestFolderList[i].SelectSingleNode("DestinationFolder");
                if (xmlNode != null)
                {
                    // replace base directory
                    string destFolder = ReplaceBaseDirWithAcronym(xmlNode.InnerText);

                    // add isFolder attribute
                    CommonHelpers.CommonHelpers.AddIsFolderAttribute(xmlDoc, xmlNode, true);

                    // the destination folder is not archived
                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, xmlNode, false, _cpSystem.PathTranslator);

                    // add OriginalFilePath attribute
                    AddOriginalFilePathAttribute(xmlDoc, xmlNode, destFolder);
                }
            }
        }

        /// <summary>
        /// Looks in the PPD pool for a file whose name matches the hotfolder's PPDFile. On a match
        /// it deletes the hotfolder's own file and points PPDFile at the pool's path. Returns true
        /// when PPDFile is empty or a match was found, and false when the pool gives no name list
        /// or none of its names matches.
        /// </summary>
        private bool CheckPPDFile(IHotfolder hotfolder)
        {
            bool ppdFileExists = true;

            if (!string.IsNullOrEmpty(hotfolder.PPDFile))
            {
                IPPDPool ppdPool = _cpSystem.SystemPools.PPDPool;
                List<string> ppdFileNamesList = ppdPool.GetPPDFileNames();
                if (ppdFileNamesList != null)
                {
                    string ppdPath = null;
                    foreach (var ppdFileName in ppdFileNamesList)
                    {
                        ppdPath = ppdPool.GetPPDFilePathName(ppdFileName);
                        // Names are compared lower-cased and without directory or extension, so
                        // files in different folders or with different letter case still match.
                        string ppdPathWithoutExtension = Path.GetFileNameWithoutExtension(ppdPath).ToLowerInvariant();
                        string hotfolderPPDNameWithoutExtension = Path.GetFileNameWithoutExtension(hotfolder.PPDFile).ToLowerInvariant();
                        //Match name with no guid
                        if (hotfolderPPDNameWithoutExtension == ppdPathWithoutExtension)
                        {
                            // An exact name match keeps ppdPath set to this pool entry and ends
                            // the search.
                            break;
                        }
                        //Match name with eventually guid at the end (format VTA_1234_GUID)
                        bool foundMathcingFile = false;
                        // Otherwise the hotfolder name may be the pool name, then one separator
                        // character, then a GUID. Since equal names were handled above, the
                        // hotfolder name is at least one character longer here and the Substring
                        // start stays in range. Example: pool name vta_1234 and hotfolder name
                        // vta_1234_ followed by a GUID leave only the GUID text after the
                        // separator.
                        if (hotfolderPPDNameWithoutExtension.StartsWith(ppdPathWithoutExtension))
                        {
                            string guidString = hotfolderPPDNameWithoutExtension.Substring(ppdPathWithoutExtension.Length + 1);

                            // Exactly one character after the pool name leaves an empty remainder,
                            // which also counts as a match.
                            if (guidString.Length == 0)
                            {
                                foundMathcingFile = true;
                            }
                            else
                            {
                                try
                                {
                                    // The Guid constructor throws on text that is not a GUID; the
                                    // empty catch then leaves the name unmatched and the search
                                    // moves to the next pool file.
                                    Guid gd = new Guid(guidString);
                                    foundMathcingFile = true;
                                }
                                catch { }
                            }
                        }

                        if (foundMathcingFile)
                        {
                            break;
                        }
                        // Cleared on a miss, so ppdPath is non-null after the loop only when the
                        // loop ended with a break.
                        ppdPath = null;
                    }

                    if (ppdPath != null)
                    {
                        try
                        {
                            // A failed delete is logged and ignored; the hotfolder is still
                            // pointed at the pool file.
                            File.Delete(hotfolder.PPDFile);
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                        hotfolder.PPDFile = ppdPath;
                    }
                    else
                    {
                        ppdFileExists = false;
                    }
                }
                else
                {
                    // A null name list from the pool counts as no match.
                    ppdFileExists = false;
                }
            }

            return ppdFileExists;
        }

        #endregion // Private methods
    }
}
