/*
 * Backs up every standard in the pool to XML and restores standards from such XML, as one task in
 * the backup/restore framework. Backup writes each standard that has non-QUARORIO details,
 * together with those details, their cali container IDs and names, gamut nodes and proof control
 * standards. It rewrites the referenced file paths and marks whether each file exists, and
 * separately records each QUARORIO detail that is not deactivated. Restore first deactivates every
 * detail in the pool, then rebuilds each backed-up standard, checks it and writes it to the pool,
 * and finally reactivates the recorded details by ID. Progress, log messages and the task result
 * all go through inherited members such as _logItem, CalculateProgress, LogSuccess and LogError.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.Tools.XML;
using BT = BasicTools.Logging.Logging;
using QUARORIO_Language = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    /// <summary>
    /// Works on the inherited _cpSystem, _removedEntitiesHandler and _logItem, and reports through
    /// the inherited progress, logging and event methods; Backup and Restore each finish by
    /// computing the task result and raising the finished event.
    /// </summary>
    public class QuarorioBackupRestoreStandard : QuarorioBaseBackupRestoreTask
    {
        #region Constructors
        /// <summary>
        /// The task name set here is what Backup passes to the started event, so it must be set
        /// before any call to Backup.
        /// </summary>
        public QuarorioBackupRestoreStandard(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, removedEntitiesHandler)
        {
            _logItem.TaskName = QUARORIO_Language.SysBcpRst_Standard_task_name;
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Builds a new document with a Standards root element, holding one Standard element per
        /// exported standard and one StandardDetailNotDeactivated element per active QUARORIO
        /// detail. A null array from the pool yields an empty Standards root, and the success
        /// message and finished event are still produced.
        /// </summary>
        public override XmlDocument Backup()
        {
            OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));

            // Holds one name-and-ID line per standard that was written; it is handed to the
            // finished event and is not used for anything else here.
            List<string> backupEntitiesCapturedInfo = new List<string>();

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode xmlRootNode = xmlDoc.CreateElement("Standards");
            xmlDoc.AppendChild(xmlRootNode);

            // Restore reads its standards from EnvironmentBackup/Standards/Standard, so the
            // Standards root built here has to sit under an EnvironmentBackup element by the time
            // Restore sees it.
            Standard[] standards = _cpSystem.SystemPools.StdPool.GetStandards(Guid.Empty);
            if (standards != null)
            {
                for (int i = 0; i < standards.Length; i++)
                {
                    // An empty string means the standard had no non-QUARORIO details or failed to
                    // serialize; in that case none of its XML is written, but its activation loop
                    // below still runs.
                    string standardXmlStr = GetXML(standards[i]);
                    if (!string.IsNullOrEmpty(standardXmlStr))
                    {
                        XmlDocument standardXmlDoc = new XmlDocument();
                        // GetXML returns the OuterXml of a document it has already parsed, so this
                        // second parse works on well-formed text.
                        standardXmlDoc.LoadXml(standardXmlStr);

                        // AddCaliContainerNameNodes returns at once unless the root is a Standard
                        // element. A standard that GetXML returned inside a wrapper element
                        // therefore gets no cali container names.
                        AddCaliContainerNameNodes(standardXmlDoc.SelectSingleNode("/Standard"), _cpSystem.SystemPools);
                        CommonStandardHelpers.AddGamutNodes(standardXmlDoc, _logItem, true, null, _cpSystem.ExportImportSystem);

                        // UpdateFilePaths queries paths that begin at a Standard root, so it
                        // expects the same root shape as the call two lines above.
                        UpdateFilePaths(standardXmlDoc);

                        XmlNode standardNode = xmlDoc.CreateElement("Standard");
                        // Only the children of the serialized root are copied, as markup, into a
                        // new Standard element owned by xmlDoc. Attributes on that root are not
                        // carried over, and the result is named Standard whatever the root was
                        // called.
                        standardNode.InnerXml = standardXmlDoc.DocumentElement.InnerXml;

                        xmlDoc.DocumentElement.AppendChild(standardNode);

                        // Added only for standards whose XML was actually written, so skipped
                        // standards do not appear in the captured info.
                        backupEntitiesCapturedInfo.Add(string.Format(QUARORIO_Language.StandardNameAndId, standards[i].Name, standards[i].ID));
                    }

                    // Activation states are captured for every standard, even one whose XML was
                    // skipped above. A QUARORIO detail that is not DeActivated gets its own
                    // StandardDetailNotDeactivated node directly under the root, outside any
                    // Standard node, so Restore can find the detail again by ID alone.
                    foreach (StandardDetail stdDetail in standards[i].GetDetails())
                    {
                        if (stdDetail.IsQUARORIO && stdDetail.ActivationStatus != ActivationStatus.Deactivated)
                        {
                            XmlNode standardDetailNode = xmlDoc.CreateElement("StandardDetailNotDeactivated");
                            XmlNode standardDetailIDNode = xmlDoc.CreateElement("ID");
                            XmlNode standardDetailActivationStatusNode = xmlDoc.CreateElement("ActivationStatus");

                            // The ID is written in the default Guid string form and the status as
                            // the enum name. Restore parses the ID with new Guid and only checks
                            // that the status node is present.
                            XmlNode standardDetailIDValueNode = xmlDoc.CreateTextNode(stdDetail.ID.ToString());
                            XmlNode standardDetailActivationStatusValueNode = xmlDoc.CreateTextNode(stdDetail.ActivationStatus.ToString());

                            standardDetailIDNode.AppendChild(standardDetailIDValueNode);
                            standardDetailActivationStatusNode.AppendChild(standardDetailActivationStatusValueNode);

                            standardDetailNode.AppendChild(standardDetailIDNode);
                            standardDetailNode.AppendChild(standardDetailActivationStatusNode);

                            xmlDoc.DocumentElement.AppendChild(standardDetailNode);
                        }
                    }

                    // The cast to double keeps the division fractional. For 4 standards, after the
                    // second one (i = 1) it passes 2 / 4 * 100 = 50; without the cast, 2 / 4 would
                    // be 0.
                    CalculateProgress(0, 100, (double)(i + 1) / standards.Length * 100);
                }
            }

            LogSuccess(QUARORIO_Language.SysBcpRst_Stnadard_Bcp_success_msg);
            // The task result is computed from the log only after every standard has been
            // processed. Any LogError calls from UpdateFilePaths are already in the log by this
            // point.
            _logItem.TaskResult = CheckLogItemFinalResult();

            OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, backupEntitiesCapturedInfo));
            return xmlDoc;
        }

        /// <summary>
        /// Passes each backed-up Standard node to the inherited RestoreArchivedFolders, which
        /// collects folders it cannot restore into the caller's list. A missing or empty node list
        /// leaves that list untouched.
        /// </summary>
        public override void RestoreFolders(XmlDocument restoreXmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
            XmlNodeList nodeList = restoreXmlDoc.SelectNodes("EnvironmentBackup/Standards/Standard");

            if (nodeList != null && nodeList.Count != 0)
            {
                foreach (XmlNode node in nodeList)
                {
                    RestoreArchivedFolders(node, unrestorableFoldersNodeList);
                }
            }
        }

        /// <summary>
        /// Returns false when the document is null or when any standard fails to restore, yet it
        /// always computes the task result and raises the finished event. It works in three phases:
        /// deactivate all details, restore the standards, then reactivate the recorded QUARORIO
        /// details. The reactivation phase runs even when some standards failed.
        /// </summary>
        public override bool Restore(XmlDocument restoreXmlDoc)
        {
            CalculateProgress(0, 100, 0);

            List<string> restoredEntitiesInfo = new List<string>();
            // A null document skips all restore work, and the method returns false straight after
            // the final logging and event.
            bool restoreSuccess = restoreXmlDoc != null;

            if (restoreSuccess)
            {
                // Every detail is switched off before anything is restored, so that afterwards
                // exactly the details named in StandardDetailNotDeactivated nodes are turned back
                // on. Moving this after the reactivation loop would switch those details off
                // again.
                ResetAllQuarorioActivationStatuses();

                // The reset phase reports within the 0–30 range; the standards loop below reports
                // within 30–100.
                CalculateProgress(0, 30, 1, 1);

                XmlNodeList standardNodeList = restoreXmlDoc.SelectNodes("EnvironmentBackup/Standards/Standard");

                // Restore every Standard from xml
                if (standardNodeList != null && standardNodeList.Count != 0)
                {
                    for (int i = 0; i < standardNodeList.Count; i++)
                    {
                        XmlNode xmlNode = standardNodeList[i];
                        String standardXmlStr;
                        // RestoreArchivedFiles receives the whole Standard node as text and
                        // returns the standard XML to apply through the out parameter. On failure
                        // the standard is skipped, but the loop goes on to the next one.
                        bool success = RestoreArchivedFiles(xmlNode.OuterXml, out standardXmlStr);

                        if (!success)
                        {
                            // The task result is marked as an error here directly; at the end it
                            // is recomputed by CheckLogItemFinalResult.
                            _logItem.TaskResult = new QuarorioResult(QuarorioResultCategory.UserMessage, QuarorioResultType.Error);
                            restoreSuccess = false;
                        }

                        // An empty XML string after a successful archive restore skips the
                        // standard without logging anything.
                        if (success && !string.IsNullOrEmpty(standardXmlStr))
                        {
                            Standard newStandard = _cpSystem.SystemPools.StdPool.CreateStandard();
                            // The XML is applied to a fresh standard from the pool, and the cali
                            // container pool is passed in so container references can be resolved
                            // against it.
                            newStandard.SetXML(_cpSystem.SystemPools.CaliContainers, standardXmlStr);

                            // CheckAndUpdateStandard may change the new standard and reports its
                            // findings as nested results; only their messages are logged, each one
                            // as a Debug success entry.
                            QUARORIO.Interfaces.QuarorioResult.IQuarorioResult restoreConditionsResult = _removedEntitiesHandler.CheckAndUpdateStandard(_cpSystem.SystemPools.CaliContainers, newStandard);

                            foreach (QUARORIO.Interfaces.QuarorioResult.IQuarorioResult internalResult in restoreConditionsResult.NestedResults)
                            {
                                _logItem.LogMessages.Add(new BackupRestoreTaskLogMessage(new QuarorioResult(QuarorioResultCategory.Debug, QuarorioResultType.Success), internalResult.UserMessage));
                            }

                            // only restore succeeded ... (all CaliSets must exist at least)
                            if (!restoreConditionsResult.IsError)
                            {
                                // A missing cali container is logged and fails the overall
                                // restore, but the standard is still written to the pool below.
                                string missingCaliSetName = CheckExistenceOfCaliSet(standardNodeList[i], newStandard);

                                if (!string.IsNullOrEmpty(missingCaliSetName))
                                {
                                    LogError(string.Format(QUARORIO_Language.SysBcpRst_Standard_Rst_misssingCaliSet_msg, missingCaliSetName));
                                    restoreSuccess = false;
                                }

                                // Works from the raw restored XML string rather than from the new
                                // standard's own state, and runs before the pool update so the
                                // stored standard includes its result.
                                CommonStandardHelpers.UpdateStandardProfilesGamutPaths(_cpSystem.Interop.HFTools.ProfileAccess, newStandard, standardXmlStr);

                                try
                                {
                                    // if all went well set the standard info in db
                                    success = _cpSystem.SystemPools.StdPool.UpdateStandardPool(newStandard);
                                }
                                catch (Exception ex)
                                {
                                    BT.LogException(ex);
                                    LogError(QUARORIO_Language.SysBcpRst_Standard_Rst_poolUpdateFailed_msg);
                                    restoreSuccess = false;
                                }

                                // After a normal return from the pool update, success holds its
                                // result; a false value is logged the same way as a thrown
                                // exception.
                                if (success)
                                {
                                    LogSuccess(QUARORIO_Language.SysBcpRst_Standard_Rst_success_msg + newStandard.Name);
                                }
                                else
                                {
                                    LogError(QUARORIO_Language.SysBcpRst_Standard_Rst_poolUpdateFailed_msg);
                                    restoreSuccess = false;
                                }
                            }
                        }

                        // Reports progress inside the 30–100 range, using the node count and the
                        // current index.
                        CalculateProgress(30, 100, standardNodeList.Count, i);
                    }
                }
                else
                {
                    LogSuccess(QUARORIO_Language.SysBcpRst_Standard_Rst_noItemsFound_msg);
                }

                // These nodes sit beside the Standard nodes, not inside them. This phase therefore
                // runs even when no standards were restored and reaches details of standards
                // already in the pool.
                XmlNodeList standardDetailNotDeactivatedNodeList = restoreXmlDoc.SelectNodes("EnvironmentBackup/Standards/StandardDetailNotDeactivated");

                if (standardDetailNotDeactivatedNodeList != null && standardDetailNotDeactivatedNodeList.Count != 0)
                {
                    for (int i = 0; i < standardDetailNotDeactivatedNodeList.Count; i++)
                    {
                        try
                        {
                            // A node missing either child is logged through BT and skipped,
                            // without changing restoreSuccess.
                            XmlNode standardDetailIDNode = standardDetailNotDeactivatedNodeList[i].SelectSingleNode("ID");
                            XmlNode standardDetailActivationStatusNode = standardDetailNotDeactivatedNodeList[i].SelectSingleNode("ActivationStatus");

                            if (standardDetailIDNode != null && standardDetailActivationStatusNode != null)
                            {
                                // new Guid throws on text that is not a GUID. The catch below logs
                                // the exception and moves on to the next node, so one bad entry
                                // does not stop the others.
                                Guid standardDetailID = new Guid(standardDetailIDNode.InnerText);

                                Guid standardID;
                                // Guid.Empty in the out parameter is treated as "no owning
                                // standard found", and such entries are skipped without a message.
                                _cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(standardDetailID, out standardID);

                                if (standardID != Guid.Empty)
                                {
                                    Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(standardID);

                                    if (standard != null)
                                    {
                                        StandardDetail standardDetail = standard.GetDetail(standardDetailID);

                                        if (standardDetail != null)
                                        {
                                            // The detail is always set to Activated, whatever
                                            // status name was backed up; the stored
                                            // ActivationStatus text is never parsed.
                                            standardDetail.ActivationStatus = ActivationStatus.Activated;
                                            _cpSystem.SystemPools.StdPool.UpdateStandardDetail(standardDetail, true);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                BT.LogMessage("Invalid StandardDetailNotDeactivated XML node.");
                            }
                        }
                        catch (Exception ex)
                        {
                            BT.LogException(ex);
                        }
                    }
                }
            }

            // Recomputed after both phases, so messages logged during reactivation are also
            // counted.
            _logItem.TaskResult = CheckLogItemFinalResult();

            CalculateProgress(0, 100, 100);
            OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, restoredEntitiesInfo));

            return restoreSuccess;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Builds the XML for one standard together with its non-QUARORIO details and all of its
        /// proof control standards. Returns an empty string when the standard has only QUARORIO
        /// details or when any part fails to serialize. In that case the standard is left out of
        /// the backup, but its activation states are still written by Backup.
        /// </summary>
        private string GetXML(Standard standard)
        {
            XmlDocument standardXmlDoc = new XmlDocument();

            // Only Standards with non-QUARORIO Details are exported; those Details are appended to the Standard xml separately
            StandardDetail[] details = standard.GetDetails();

            // Only these details are serialized below; QUARORIO details are left out and survive
            // only through the activation entries that Backup writes.
            List<StandardDetail> nonQuarorioDetails = new List<StandardDetail>();

            foreach (StandardDetail detItem in details)
            {
                if (!detItem.IsQUARORIO)
                {
                    nonQuarorioDetails.Add(detItem);
                }
            }

            // A standard with no non-QUARORIO details skips this block, and the OuterXml of the
            // still-empty document below is an empty string.
            if (nonQuarorioDetails.Count > 0)
            {
                // A standard that does not serialize is dropped as a whole, by returning an empty
                // string.
                string standardXml = QUARORIOXmlSerializableAttribute.GetXML(standard);

                if (string.IsNullOrEmpty(standardXml))
                {
                    return string.Empty;
                }

                standardXmlDoc.LoadXml(standardXml);

                XmlNode standardNode = XmlTool.GetXmlNode(standardXmlDoc.DocumentElement, "Standard");

                // Needed for entities that encapsulate Standard Node (ex: ControlledValidation)
                if (standardNode == null)
                {
                    // When XmlTool finds no Standard node, the root itself is used if it is named
                    // Standard. Any other root makes the standard unexportable.
                    if (standardXmlDoc.DocumentElement.Name == "Standard")
                    {
                        standardNode = standardXmlDoc.DocumentElement;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }

                XmlNode detailsXmlNode = XmlTool.GetXmlNode(standardNode, "Details");

                if (detailsXmlNode == null)
                {
                    // The Details and ProofControlStandards containers are created when the
                    // serialized standard lacks them, so every appended child has a parent.
                    detailsXmlNode = XmlTool.CreateXmlNode(standardNode, "Details");
                }

                for (int i = 0; i < nonQuarorioDetails.Count; i++)
                {
                    // A detail that does not serialize, has no root, or has no Detail node aborts
                    // the whole standard with an empty string, not just that one detail.
                    string standardDetailXml = QUARORIOXmlSerializableAttribute.GetXML(nonQuarorioDetails[i]);

                    if (string.IsNullOrEmpty(standardDetailXml))
                    {
                        return string.Empty;
                    }

                    XmlDocument standardDetailXmlDoc = new XmlDocument();
                    standardDetailXmlDoc.LoadXml(standardDetailXml);

                    if (standardDetailXmlDoc.DocumentElement == null)
                    {
                        return string.Empty;
                    }

                    XmlNode detailXmlNode = XmlTool.GetXmlNode(standardDetailXmlDoc.DocumentElement, "Details|Detail");

                    if (detailXmlNode == null)
                    {
                        return string.Empty;
                    }

                    // Each exported detail gets a CaliContainerIDs element listing its container
                    // IDs as Guid strings. AddCaliContainerNameNodes reads these back during
                    // Backup, and for a detail with no IDs the element stays empty.
                    XmlNode caliContainerIDsNode = XmlTool.CreateXmlNode(detailXmlNode, "CaliContainerIDs");

                    for (int j = 0; j < nonQuarorioDetails[i].CaliContainerIDs.Count; j++)
                    {
                        XmlTool.WriteXmlNodeAlways(caliContainerIDsNode, "CaliContainerID", nonQuarorioDetails[i].CaliContainerIDs[j].ToString());
                    }

                    XmlTool.AppendXmlNode(detailsXmlNode, detailXmlNode);
                }

                XmlNode proofCntrlStdsXmlNode = XmlTool.GetXmlNode(standardNode, "ProofControlStandards");

                if (proofCntrlStdsXmlNode == null)
                {
                    proofCntrlStdsXmlNode = XmlTool.CreateXmlNode(standardNode, "ProofControlStandards");
                }

                // Each proof control entry is serialized on its own and appended under
                // ProofControlStandards, where UpdateFilePaths later looks for
                // ProofControlStandard nodes with a FilePathName. Any failure again drops the
                // whole standard.
                foreach (StandardProofControl stdPrfCtl in standard.StdProofControl.Values)
                {
                    string stdProofControlXml = QUARORIOXmlSerializableAttribute.GetXML(stdPrfCtl);

                    if (string.IsNullOrEmpty(stdProofControlXml))
                    {
                        return string.Empty;
                    }

                    XmlDocument standardDetailXmlDoc = new XmlDocument();
                    standardDetailXmlDoc.LoadXml(stdProofControlXml);

                    if (standardDetailXmlDoc.DocumentElement == null)
                    {
                        return string.Empty;
                    }
                    XmlTool.AppendXmlNode(proofCntrlStdsXmlNode, standardDetailXmlDoc.DocumentElement);
                }
            }

            // Returns the whole document, so a standard found inside a wrapper root comes back
            // still inside that wrapper.
            return standardXmlDoc.OuterXml;
        }

        /// <summary>
        /// For each Detail under the Standard node, adds a CaliContainerNames element with one
        /// CaliContainer entry (ID and name) per listed ID that the pool still knows. Empty IDs and
        /// IDs the pool cannot resolve are left out without a message. Restore's missing-container
        /// check can then name containers that no longer exist in the target pool.
        /// </summary>
        private static void AddCaliContainerNameNodes(XmlNode standardNode, ICPSystemPools pools)
        {
            if (standardNode == null || standardNode.Name != "Standard")
            {
                return;
            }

            XmlNodeList detailsList = standardNode.SelectNodes("Details/Detail");

            if (detailsList != null && detailsList.Count > 0)
            {
                for (int i = 0; i < detailsList.Count; i++)
                {
                    XmlNode caliContainerIDsNode = detailsList[i].SelectSingleNode("CaliContainerIDs");

                    XmlDocument caliContainerNamesDoc = new XmlDocument();
                    caliContainerNamesDoc.LoadXml("<CaliContainerNames/>");

                    XmlNode caliContainerNamesNode = caliContainerNamesDoc.SelectSingleNode("CaliContainerNames");

                    for (int nodeIndex = 0; nodeIndex < caliContainerIDsNode.ChildNodes.Count; nodeIndex++)
                    {
                        // Each child of CaliContainerIDs must hold GUID text. new Guid throws
                        // otherwise, and nothing here catches that.
                        Guid caliContainerID = new Guid(caliContainerIDsNode.ChildNodes[nodeIndex].InnerXml);

                        if (caliContainerID != Guid.Empty)
                        {
                            CaliContainer caliContainer = pools.CaliContainers.Get(caliContainerID);

                            if (caliContainer != null)
                            {
                                XmlNode xmlNode = caliContainerNamesDoc.CreateNode(XmlNodeType.Element, "CaliContainer", "");

                                XmlNode caliContainerIDNode = caliContainerNamesDoc.CreateNode(XmlNodeType.Element, "CaliContainerID", "");
                                caliContainerIDNode.InnerXml = caliContainer.ID.ToString();

                                XmlNode caliContainerNameNode = caliContainerNamesDoc.CreateNode(XmlNodeType.Element, "CaliContainerName", "");
                                caliContainerNameNode.InnerText = caliContainer.Name;

                                xmlNode.AppendChild(caliContainerIDNode);
                                xmlNode.AppendChild(caliContainerNameNode);

                                caliContainerNamesNode.AppendChild(xmlNode);
                            }
                        }
                    }

                    // Appending markup to InnerXml makes the detail's contents be parsed again,
                    // with CaliContainerNames added as the last child. A detail whose IDs all fail
                    // to resolve gets an empty CaliContainerNames element.
                    detailsList[i].InnerXml += caliContainerNamesNode.OuterXml;
                }
            }
        }

        /// <summary>
        /// Returns the name of first missing CaliSet. If all CaliSets are found, returns an empty string.
        /// </summary>
        private string CheckExistenceOfCaliSet(XmlNode node, Standard standard)
        {
            string missingCaliSetName = string.Empty;

            StandardDetail[] details = standard.GetDetails();

            // Stops at the first missing container. For details A with IDs x, y and B with z, if y
            // is missing the inner loop breaks at j = 1, the outer check sees a name and breaks,
            // and z is never checked. With no details or no missing IDs, the empty string is
            // returned.
            for (int i = 0; i < details.Length; i++)
            {
                for (int j = 0; j < details[i].CaliContainerIDs.Count; j++)
                {
                    if (_cpSystem.SystemPools.CaliContainers.Get(details[i].CaliContainerIDs[j]) == null)
                    {
                        // The pool has no entry for this ID, so the name is looked up from the
                        // backed-up Standard node instead.
                        missingCaliSetName = CommonStandardHelpers.GetCaliContainerName(node, details[i].CaliContainerIDs[j]);
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(missingCaliSetName))
                {
                    break;
                }
            }

            return missingCaliSetName;
        }

        /// <summary>
        /// Annotates each file path in the standard's details (MX, MXNProfile, ICC and both profile
        /// gamut lists) and in its proof control standards. For each path node it records the value
        /// from ReplaceBaseDirWithAcronym (or ReplaceProofControlDirWithAcronym for proof controls)
        /// through AddOriginalFilePathAttribute. It then checks on disk whether the file exists,
        /// logs an error for a missing file, and passes the existence flag to AddArchivedAttribute.
        /// </summary>
        private void UpdateFilePaths(XmlDocument xmlDoc)
        {
            XmlNodeList detailsList = xmlDoc.SelectNodes("Standard/Details/Detail");
            XmlNodeList proofControlList = xmlDoc.SelectNodes("Standard/ProofControlStandards/ProofControlStandard");

            // Reads the standard's name for the missing-file messages; this query expects a
            // Standard root with a Name child.
            string standardName = xmlDoc.SelectSingleNode("Standard/Name").InnerText;

            foreach (XmlNode detail in detailsList)
            {
                XmlNode contoneFilePath = detail.SelectSingleNode("MX/Contone");

                if (contoneFilePath != null) // MX
                {
                    string originalFilePath = ReplaceBaseDirWithAcronym(contoneFilePath.InnerText);
                    // Adding an attribute leaves the element's InnerText unchanged, so the
                    // existence check below still sees the stored path, not the rewritten one.
                    AddOriginalFilePathAttribute(xmlDoc, contoneFilePath, originalFilePath);

                    // File.Exists returns false for an empty path, so the IsNullOrEmpty test is
                    // what lets a blank Contone path count as present and keeps it out of the
                    // error log.
                    bool fileExists = string.IsNullOrEmpty(contoneFilePath.InnerText) || System.IO.File.Exists(contoneFilePath.InnerText);

                    // generate an entry in the log if the backed up file doesn't exist
                    if (!fileExists)
                    {
                        LogError(string.Format(QUARORIO_Language.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO_Language.Standard, standardName, contoneFilePath.InnerText));
                    }

                    // A missing file is still annotated, but with false, so the node stays in the
                    // backup and only the flag records that the file was absent.
                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, contoneFilePath, fileExists, _cpSystem.PathTranslator);
                }

                XmlNodeList originalContoneProfileGamutFileList = detail.SelectNodes("OriginalContoneProfileGamutFile");

                if (originalContoneProfileGamutFileList != null) // MX and FL
                {
                    foreach (XmlNode originalContoneProfileGamutFile in originalContoneProfileGamutFileList)
                    {
                        string originalContoneProfileGamutFilePath = ReplaceBaseDirWithAcronym(originalContoneProfileGamutFile.InnerText);

                        AddOriginalFilePathAttribute(xmlDoc, originalContoneProfileGamutFile, originalContoneProfileGamutFilePath);
                        // Gamut files are always marked as archived, with no existence check and
                        // no log entry.
                        CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, originalContoneProfileGamutFile, true, _cpSystem.PathTranslator);
                    }
                }

                XmlNode dotproofFilePath = detail.SelectSingleNode("MX/DotProof");

                if (dotproofFilePath != null) // MX
                {
                    string originalFilePath = ReplaceBaseDirWithAcronym(dotproofFilePath.InnerText);
                    AddOriginalFilePathAttribute(xmlDoc, dotproofFilePath, originalFilePath);

                    bool fileExists = System.IO.File.Exists(dotproofFilePath.InnerText) || string.IsNullOrEmpty(dotproofFilePath.InnerText);

                    // generate an entry in the log if the backed up file doesn't exist
                    if (!fileExists)
                    {
                        LogError(string.Format(QUARORIO_Language.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO_Language.Standard, standardName, dotproofFilePath.InnerText));
                    }

                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, dotproofFilePath, fileExists, _cpSystem.PathTranslator);
                }

                XmlNodeList originalDotProofProfileGamutFileList = detail.SelectNodes("OriginalDotProofProfileGamutFile");

                if (originalDotProofProfileGamutFileList != null) // MX and FL
                {
                    foreach (XmlNode originalDotProofProfileGamutFile in originalDotProofProfileGamutFileList)
                    {
                        string originalDotProofProfileGamutFilePath = ReplaceBaseDirWithAcronym(originalDotProofProfileGamutFile.InnerText);

                        AddOriginalFilePathAttribute(xmlDoc, originalDotProofProfileGamutFile, originalDotProofProfileGamutFilePath);
                        CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, originalDotProofProfileGamutFile, true, _cpSystem.PathTranslator);
                    }
                }

                XmlNode outputFilePath = detail.SelectSingleNode("MX/ICCCharacterization");

                if (outputFilePath != null) // MX
                {
                    string originalFilePath = ReplaceBaseDirWithAcronym(outputFilePath.InnerText);
                    AddOriginalFilePathAttribute(xmlDoc, outputFilePath, originalFilePath);

                    bool fileExists = string.IsNullOrEmpty(outputFilePath.InnerText) || System.IO.File.Exists(outputFilePath.InnerText);

                    // generate an entry in the log if the backed up file doesn't exist
                    if (!fileExists)
                    {
                        LogError(string.Format(QUARORIO_Language.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO_Language.Standard, standardName, outputFilePath.InnerText));
                    }

                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, outputFilePath, fileExists, _cpSystem.PathTranslator);
                }

                XmlNode inputFilePath = detail.SelectSingleNode("ICC/Input");

                if (inputFilePath != null) // ICC
                {
                    string originalFilePath = ReplaceBaseDirWithAcronym(inputFilePath.InnerText);
                    AddOriginalFilePathAttribute(xmlDoc, inputFilePath, originalFilePath);

                    // Here an empty path gets no exemption: File.Exists returns false for it, so a
                    // blank Input path is logged as missing and marked as not archived.
                    bool fileExists = System.IO.File.Exists(inputFilePath.InnerText);

                    // generate an entry in the log if the backed up file doesn't exist
                    if (!fileExists)
                    {
                        LogError(string.Format(QUARORIO_Language.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO_Language.Standard, standardName, inputFilePath.InnerText));
                    }

                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, inputFilePath, fileExists, _cpSystem.PathTranslator);
                }

                XmlNode mxnContoneFilePath = detail.SelectSingleNode("MXNProfile/Contone");

                if (mxnContoneFilePath != null) // MXN
                {
                    string originalFilePath = ReplaceBaseDirWithAcronym(mxnContoneFilePath.InnerText);
                    AddOriginalFilePathAttribute(xmlDoc, mxnContoneFilePath, originalFilePath);

                    bool fileExists = string.IsNullOrEmpty(mxnContoneFilePath.InnerText) || System.IO.File.Exists(mxnContoneFilePath.InnerText);

                    // generate an entry in the log if the backed up file doesn't exist
                    if (!fileExists)
                    {
                        LogError(string.Format(QUARORIO_Language.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO_Language.Standard, standardName, mxnContoneFilePath.InnerText));
                    }

                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, mxnContoneFilePath, fileExists, _cpSystem.PathTranslator);
                }

                XmlNode mxnDotproofFilePath = detail.SelectSingleNode("MXNProfile/DotProof");

                if (mxnDotproofFilePath != null) // MXN
                {
                    string originalFilePath = ReplaceBaseDirWithAcronym(mxnDotproofFilePath.InnerText);
                    AddOriginalFilePathAttribute(xmlDoc, mxnDotproofFilePath, originalFilePath);

                    bool fileExists = System.IO.File.Exists(mxnDotproofFilePath.InnerText) || string.IsNullOrEmpty(mxnDotproofFilePath.InnerText);

                    // generate an entry in the log if the backed up file doesn't exist
                    if (!fileExists)
                    {
                        LogError(string.Format(QUARORIO_Language.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO_Language.Standard, standardName, mxnDotproofFilePath.InnerText));
                    }

                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, mxnDotproofFilePath, fileExists, _cpSystem.PathTranslator);
                }

                XmlNode mxnOutputFilePath = detail.SelectSingleNode("MXNProfile/ICCCharacterization");

                if (mxnOutputFilePath != null) // MXN
                {
                    string originalFilePath = ReplaceBaseDirWithAcronym(mxnOutputFilePath.InnerText);
                    AddOriginalFilePathAttribute(xmlDoc, mxnOutputFilePath, originalFilePath);

                    bool fileExists = string.IsNullOrEmpty(mxnOutputFilePath.InnerText) || System.IO.File.Exists(mxnOutputFilePath.InnerText);

                    // generate an entry in the log if the backed up file doesn't exist
                    if (!fileExists)
                    {
                        LogError(string.Format(QUARORIO_Language.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO_Language.Standard, standardName, mxnOutputFilePath.InnerText));
                    }

                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, mxnOutputFilePath, fileExists, _cpSystem.PathTranslator);
                }
            }

            foreach (XmlNode proofControlNode in proofControlList)
            {
                XmlNode filePath = proofControlNode.SelectSingleNode("FilePathName");

                if (filePath != null) // Proof control
                {
                    // Proof control files use their own directory replacement; the existence rules
                    // are the same as for the detail paths, including the empty-path exemption.
                    string originalFilePath = ReplaceProofControlDirWithAcronym(filePath.InnerText);
                    AddOriginalFilePathAttribute(xmlDoc, filePath, originalFilePath);

                    bool fileExists = string.IsNullOrEmpty(filePath.InnerText) || System.IO.File.Exists(filePath.InnerText);

                    // generate an entry in the log if the backed up file doesn't exist
                    if (!fileExists)
                    {
                        LogError(string.Format(QUARORIO_Language.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO_Language.Standard, standardName, filePath.InnerText));
                    }

                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, filePath, fileExists, _cpSystem.PathTranslator);
                }
            }
        }

        /// <summary>
        /// Sets every detail that is not already Deactivated to Deactivated, QUARORIO or not, in
        /// every standard the pool returns. The changes are made in memory while collecting and are
        /// written to the pool in a second pass. An empty or null pool does nothing.
        /// </summary>
        private void ResetAllQuarorioActivationStatuses()
        {
            Standard[] standards = _cpSystem.SystemPools.StdPool.GetStandards(Guid.Empty);

            if (standards != null && standards.Length != 0)
            {
                List<StandardDetail> standardDetails = new List<StandardDetail>();

                foreach (Standard standard in standards)
                {
                    foreach (StandardDetail standardDetail in standard.GetDetails())
                    {
                        if (standardDetail.ActivationStatus != ActivationStatus.Deactivated)
                        {
                            standardDetail.ActivationStatus = ActivationStatus.Deactivated;
                            standardDetails.Add(standardDetail);
                        }
                    }
                }

                // Each changed detail is written back on its own, so an exception part-way through
                // leaves the earlier details already deactivated in the pool.
                if (standardDetails.Count > 0)
                {
                    foreach (StandardDetail standardDetail in standardDetails)
                    {
                        _cpSystem.SystemPools.StdPool.UpdateStandardDetail(standardDetail, true);
                    }
                }
            }
        }
        #endregion Private Methods
    }
}
