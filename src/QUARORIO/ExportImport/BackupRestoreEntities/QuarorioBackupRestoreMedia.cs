/*
 * Backs up and restores media (paper types) together with their size bundles and printer-type
 * assignments, as one task of the environment backup. Backup splits the pool's paper types into
 * two groups. The first group is written in full as PaperType elements, each with its advanced
 * per-printer settings. The second group only gets a PaperNotDeactivated record, and only when the
 * type is not deactivated. Restore first deactivates the pool's active paper types, then rebuilds
 * types, bundles and assignments from the PaperType elements and lets the removed-entities handler
 * adjust them. It then writes them to the database, applies the PaperNotDeactivated records and
 * refreshes the paper and printer-paper pools.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using Convert = System.Convert;
using System.Globalization;
using QUARORIO.ExportImport.CommonHelpers;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    public class QuarorioBackupRestoreMedia : QuarorioBaseBackupRestoreTask
    {
        #region Constants
        /// <summary>
        /// Info-table key and, on the next line, the section ID it is written under;
        /// ResetAllQuarorioActivationStatusesAndNewMediaNameUse overwrites this entry on each
        /// restore of a non-null document, and a failed write throws.
        /// </summary>
        private const string DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE = "MediaExchangeScheduledDate";
        private const string DETAILS_ID_NEW_QUARORIO_PROOF_MEDIA = "MediaExchangeScheduler";
        #endregion Constants

        public QuarorioBackupRestoreMedia(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler) :
            base(cpSystem, removedEntitiesHandler)
        {
            // The task name is passed to the start event in Backup and travels with _logItem into
            // the finish events of both Backup and Restore.
            _logItem.TaskName = Resources.SysBcpRst_Media_task_name;
        }

        /// <summary>
        /// Check if printer is a Sure Color or not
        /// </summary>
        private bool IsSureColor(Guid printerID)
        {
            // Compares the string form of the printer-type ID with a fixed set of printer-type
            // IDs; Guid.ToString() yields lowercase hyphenated digits, the same format as the
            // literals, so a match is plain text equality.
            string baseMedia = printerID.ToString();
            if (baseMedia == "609daece-8c77-4a68-a1d7-6ebd4e42daf2" ||
                baseMedia == "46270ff7-7957-4e85-967e-d2a1c94c065d" ||
                baseMedia == "52a94215-dff0-4c9a-b4d1-8be0db3523b1" ||
                baseMedia == "47580211-56da-49b7-9f8c-7257c7e96c6b" ||
                baseMedia == "91e947ca-dacc-46dd-844a-880831998f58" ||
                baseMedia == "ee983f1b-e458-4668-ac5e-b6b158f7d916" ||
                baseMedia == "048b27a0-8d79-4cc2-9981-34e5ae5e9a33" ||
                baseMedia == "ede933c1-e5a9-4514-ac23-a1e7106361c6" ||
                baseMedia == "5a61f34a-3ee5-4e7e-921e-c6b88f44b549" ||
                baseMedia == "ab47597e-3fde-4b7d-b937-e040d62ae6d7" ||
                baseMedia == "71a7d908-5f77-4c04-849f-b543d59e72a0" ||
                baseMedia == "dcd701bc-10f3-4403-8ffb-f3ea3f0f3af5")
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Produces a document rooted at PaperTypes, while Restore reads PaperTypes under an
        /// EnvironmentBackup root, so the caller has to place it there; a null or empty pool gives
        /// an empty PaperTypes element and the task still reports success.
        /// </summary>
        public override XmlDocument Backup()
        {
            OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));

            // Gets one name-and-ID line for each media written in full and is handed to the finish
            // event; media recorded only as PaperNotDeactivated are not listed.
            List<string> logMsgs = new List<string>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<PaperTypes/>");

            PaperTypeClass[] paperTypes = _cpSystem.SystemPools.PaperPool.GetPaperTypesArray();

            if (paperTypes != null && paperTypes.Length != 0)
            {
                List<PaperTypeClass> generalMedias = new List<PaperTypeClass>();
                List<PaperTypeClass> sureColors = new List<PaperTypeClass>();

                // categes medias (exported by user vs medias included in the environment by default)
                foreach (PaperTypeClass paperType in paperTypes)
                {
                    // Media whose name contains this substring are sorted by their printer types:
                    // if any printer type that can use the media passes IsSureColor, it goes to
                    // sureColors and is not backed up in full; a null printer-type array counts as
                    // empty, so such media land in generalMedias.
                    if (paperType.Name.Contains("FFGS"))
                    {
                        GUIControlingElement[] printerTypes = _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypesFilteredByPaper(paperType.ID);

                        bool isSure = false;
                        foreach (GUIControlingElement printerType in printerTypes ?? new GUIControlingElement[0])
                        {
                            if (IsSureColor(printerType.id))
                            {
                                isSure = true;
                                break;
                            }

                        }

                        if (isSure)
                        {
                            sureColors.Add(paperType);
                        }
                        else
                        {
                            generalMedias.Add(paperType);
                        }
                    }
                    else
                    {
                        // && binds tighter than ||, so this reads (Quarorio creator and not the
                        // imposition proofer media) or Assembly creator; the imposition proofer
                        // media therefore lands in generalMedias and is backed up.
                        if (paperType.Creator == PaperTypeClass.QuarorioCreatorID &&
                            paperType.ID != ImpositionProoferConstants.ImpositionProoferPaperTypeId ||
                            paperType.Creator == PaperTypeClass.AssemblyCreatorID)
                        {
                            sureColors.Add(paperType);
                        }
                        else
                        {
                            generalMedias.Add(paperType);
                        }
                    }

                }

                // Starts at 1 and rises only after a media is written, so with four general medias
                // progress reports 25, 50, 75 and 100; a media skipped for missing printer types
                // does not advance it, and the last value then stays below 100.
                int paperTypesLoaded = 1;
                int generalMediasAmount = generalMedias.Count;

                foreach (PaperTypeClass paperType in generalMedias)
                {
                    GUIControlingElement[] printerTypes = _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypesFilteredByPaper(paperType.ID);

                    // Without a printer-type array the media is left out of the backup entirely
                    // and only a warning is logged, which feeds into the task's final result.
                    if (printerTypes != null)
                    {
                        XmlNode paperTypeNode = xmlDoc.CreateNode(XmlNodeType.Element, "PaperType", "");
                        // Restore later reads ID, Name, UserDefined, Aliases, Priority,
                        // PaperSizes/PaperSizeID and PrinterTypes/PrinterTypeID as children of
                        // this node, so the XML written here has to keep those elements.
                        paperTypeNode.InnerXml = paperType.GetXML(printerTypes);

                        XmlNode advancedPaperNodes = xmlDoc.CreateNode(XmlNodeType.Element, "AdvancedPapers", "");
                        string advancedPaperInnerXml = string.Empty;
                        // Concatenates the advanced settings of every printer type that has them
                        // into one AdvancedPapers child; printer types without settings add
                        // nothing, and restore links each entry back to its printer type through
                        // the entry's PrinterType child.
                        for (int pt = 0; pt < printerTypes.Length; pt++)
                        {
                            PrinterTypePaper advancedPaperSetting = _cpSystem.SystemPools.PrinterPaperPool.GetAdvancedPaperSettings(paperType.ID, printerTypes[pt].id);

                            if (advancedPaperSetting != null)
                            {
                                advancedPaperInnerXml += advancedPaperSetting.GetXML();
                            }
                        }
                        advancedPaperNodes.InnerXml = advancedPaperInnerXml;

                        paperTypeNode.AppendChild(advancedPaperNodes);

                        xmlDoc.DocumentElement.AppendChild(paperTypeNode);
                        logMsgs.Add(string.Format(Resources.MediaNameAndId, paperType.Name, paperType.ID));
                        CalculateProgress(0, 100, ((double)paperTypesLoaded++ / (double)generalMediasAmount) * 100);
                    }
                    else
                    {
                        LogWarning(string.Format(Resources.SysBcpRst_Media_Bcp_cannotFoundPrinter_msg, paperType.Name));
                    }
                }

                // Record the activation state of medias that are not backed up themselves
                foreach (PaperTypeClass paperType in sureColors)
                {
                    // Only media that are not deactivated get a record with ID, activation status
                    // and the NewPaperNameInUse flag; restore uses the ID and the flag and skips
                    // records lacking an ID or ActivationStatus element.
                    if (paperType.ActivationStatus != ActivationStatus.Deactivated)
                    {
                        XmlNode paperNotDeactivateNode = xmlDoc.CreateElement("PaperNotDeactivated");
                        XmlNode paperTypeIdNode = xmlDoc.CreateElement("ID");
                        XmlNode paperActivationStatusNode = xmlDoc.CreateElement("ActivationStatus");
                        XmlNode paperNewMediaNameInUseNode = xmlDoc.CreateElement("NewPaperNameInUse");

                        XmlNode paperTypeIdTextNode = xmlDoc.CreateTextNode(paperType.ID.ToString());
                        XmlNode paperActivationStatusTextNode = xmlDoc.CreateTextNode(paperType.ActivationStatus.ToString());
                        XmlNode paperNewMediaNameInUseTextNode = xmlDoc.CreateTextNode(paperType.NewPaperNameInUse.ToString());

                        paperTypeIdNode.AppendChild(paperTypeIdTextNode);
                        paperActivationStatusNode.AppendChild(paperActivationStatusTextNode);
                        paperNewMediaNameInUseNode.AppendChild(paperNewMediaNameInUseTextNode);
                        paperNotDeactivateNode.AppendChild(paperTypeIdNode);
                        paperNotDeactivateNode.AppendChild(paperActivationStatusNode);
                        paperNotDeactivateNode.AppendChild(paperNewMediaNameInUseNode);

                        xmlDoc.DocumentElement.AppendChild(paperNotDeactivateNode);
                    }
                }
            }

            // Logged even when nothing was written; warnings from media without printer types are
            // still part of the log item that CheckLogItemFinalResult evaluates next.
            LogSuccess(Resources.SysBcpRst_Media_Bcp_success_msg);

            _logItem.TaskResult = CheckLogItemFinalResult();

            OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, logMsgs));

            return xmlDoc;
        }


        /// <summary>
        /// Returns false for a null document or when the database update of paper types or bundles
        /// fails; the pool refresh, progress completion and finish event run in all cases except
        /// when the reset of activation states throws.
        /// </summary>
        public override bool Restore(XmlDocument restoreXmlDoc)
        {
            CalculateProgress(0, 100, 0);

            List<string> logMsgs = new List<string>();

            // restore
            bool restoreResult = restoreXmlDoc != null;

            if (restoreResult)
            {
                // Runs before anything is read from the document and deactivates the paper types
                // that are still active; an ApplicationException thrown here leaves Restore before
                // progress completion and the finish event.
                ResetAllQuarorioActivationStatusesAndNewMediaNameUse();

                if (restoreXmlDoc.SelectNodes("EnvironmentBackup/PaperTypes/PaperType").Count != 0)
                {
                    // create entities from xml
                    List<PaperTypeClass> paperTypes;
                    List<Paper> paperBundles;
                    List<PrinterTypePaperAssignment> paperAssignments;

                    // Builds the three lists from the same PaperType nodes in separate passes, so
                    // a node that fails in one pass can still contribute entries to the others.
                    CreatePaperRelatedEntities(restoreXmlDoc, out paperTypes, out paperBundles, out paperAssignments);

                    // remove invalid media entities and assign new media when it is required
                    foreach (var nestedResult in _removedEntitiesHandler.CheckAndUpdateMedia(paperTypes, paperBundles, paperAssignments).NestedResults)
                    {
                        _logItem.LogMessages.Add(new BackupRestoreTaskLogMessage(new QuarorioResult(QuarorioResultCategory.Warning, QuarorioResultType.ChangesMade), nestedResult.UserMessage));
                    }

                    // save restored entities
                    string errorMsg;
                    // A failed database update is logged and makes restore return false.
                    if (!_cpSystem.SystemDB.DBGUI.UpdatePaperTypes(paperTypes, out errorMsg))
                    {
                        Logging.LogMessage("Update Paper Types error: " + errorMsg);
                        restoreResult = false;
                    }

                    // Runs after the paper types are written and before the bundles, so a roll
                    // size that the bundles refer to is added before UpdatePapers stores them.
                    AddMissingRoll12PaperSizeIfItIsRequired(paperBundles);

                    if (!_cpSystem.SystemDB.DBGUI.UpdatePapers(paperBundles, out errorMsg))
                    {
                        Logging.LogMessage("Update Papers error: " + errorMsg);
                        restoreResult = false;
                    }
                    // Assignments are stored without a result check, so a problem here does not
                    // change the return value.
                    _cpSystem.SystemDB.Entities.PrinterTypePaper.Set(paperAssignments);
                    CalculateProgress(75, 100, 33);
                }
                else
                {
                    LogSuccess(Resources.SysBcpRst_Media_Rst_zeroMediaFound_msg);
                }

                LogSuccess(Resources.SysBcpRst_Media_Rst_success_msg);

                // check if there are medias that could not be restored and set right status and new media name use field
                XmlNodeList notDeactivateNodes = restoreXmlDoc.SelectNodes("EnvironmentBackup/PaperTypes/PaperNotDeactivated");

                if (notDeactivateNodes != null && notDeactivateNodes.Count != 0)
                {
                    List<PaperTypeClass> paperTypes = new List<PaperTypeClass>();

                    // Each record is handled on its own: a malformed ID text throws inside the
                    // try, is logged and skips only that record, and IDs not present in the pool
                    // are ignored.
                    for (int i = 0; i < notDeactivateNodes.Count; i++)
                    {
                        try
                        {
                            XmlNode idNode = notDeactivateNodes[i].SelectSingleNode("ID");
                            XmlNode statusNode = notDeactivateNodes[i].SelectSingleNode("ActivationStatus");
                            XmlNode newMediaNameInUseNode = notDeactivateNodes[i].SelectSingleNode("NewPaperNameInUse");

                            if (idNode == null || statusNode == null)
                            {
                                Logging.LogMessage("Invalid PaperNotDeactivated XML node.");
                                continue;
                            }

                            Guid id = new Guid(idNode.InnerText);

                            var pt = _cpSystem.SystemPools.PaperPool.GetPaperType(id);
                            if (pt != null)
                            {
                                pt.ActivationStatus = ActivationStatus.Deactivated;
                                bool newMediaNameInUse = false;
                                // A missing or unparsable flag keeps the value already on the
                                // pooled type, which the earlier reset may have set to true.
                                if (newMediaNameInUseNode != null && bool.TryParse(newMediaNameInUseNode.InnerText, out newMediaNameInUse))
                                {
                                    pt.NewPaperNameInUse = newMediaNameInUse;
                                }
                                paperTypes.Add(pt);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                    }
                    if (paperTypes.Count > 0)
                    {
                        // Only paper types found in the pool are written back, all in one batch.
                        _cpSystem.SystemPools.PaperPool.UpdatePapers(paperTypes.ToArray());
                    }
                }
            }

            // Refreshes the paper pool and then the printer-paper pool so they reflect the
            // restored data; this runs even for a null document.
            _cpSystem.SystemPools.PaperPool.UpdatePaperPool(null);
            CalculateProgress(75, 100, 66);
            _cpSystem.SystemPools.PrinterPaperPool.UpdatePrinterPaperPool();

            _logItem.TaskResult = CheckLogItemFinalResult();

            CalculateProgress(0, 100, 100);

            OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, logMsgs));

            return restoreResult;
        }

        /// <summary>
        /// Looks for the roll size ID among the bundles and, if any bundle uses it, lets the shared
        /// helper add that size through DBGUI; a null or empty bundle list does nothing.
        /// </summary>
        private void AddMissingRoll12PaperSizeIfItIsRequired(List<Paper> paperBundles)
        {
            if (paperBundles != null && paperBundles.Count > 0)
            {
                Guid roll12PaperSizeId = new Guid("2af6d64e-5278-46b7-ad8f-9e16bf9fd992"); // This is the Fd id for 12 Roll

                bool use12RollPaperSize = false;
                foreach (Paper paper in paperBundles)
                {
                    if (paper.SizeID == roll12PaperSizeId)
                    {
                        use12RollPaperSize = true;
                        break;
                    }
                }

                if (use12RollPaperSize)
                {
                    CommonHelpers.CommonHelpers.AddRol12MediaSize(_cpSystem.SystemDB.DBGUI);
                }
            }
        }

        /// <summary>
        /// Three passes over the PaperType nodes fill the paper types, the bundles and the
        /// printer-type assignments in that order, reporting progress in the ranges 0–25, 25–50 and
        /// 50–75. Each pass has its own try, so an exception such as a missing child element ends
        /// only that pass and keeps what it already added. A node skipped in the first pass for a
        /// bad ID or priority is still used by the later passes, which parse its ID again. The
        /// result is always true.
        /// </summary>
        private bool CreatePaperRelatedEntities(XmlDocument mediaXmlDocument, out List<PaperTypeClass> paperTypes, out List<Paper> paperBundles, out List<PrinterTypePaperAssignment> paperAssignments)
        {
            paperTypes = new List<PaperTypeClass>();
            paperBundles = new List<Paper>();
            paperAssignments = new List<PrinterTypePaperAssignment>();


            XmlNodeList paperTypeNodes = mediaXmlDocument.SelectNodes("EnvironmentBackup/PaperTypes/PaperType");

            try
            {
                int count = 0;

                foreach (XmlNode paperTypeNode in paperTypeNodes)
                {
                    PaperTypeClass pt = new PaperTypeClass();

                    Guid ptId;
                    // A bad ID or priority skips this type and does not advance the progress
                    // count.
                    if (!Guid.TryParse(paperTypeNode.SelectSingleNode("ID").InnerText, out ptId))
                    {
                        Logging.LogMessage("Error in Guid parsing");
                        continue;
                    }
                    pt.ID = ptId;
                    pt.OrgPaperName = paperTypeNode.SelectSingleNode("Name").InnerText;
                    // Parsed with the invariant culture, so "True" or "False" in any casing is
                    // accepted and other text throws, ending this pass.
                    pt.UserDefined = Convert.ToBoolean(

                        paperTypeNode.SelectSingleNode("UserDefined").InnerText,
                        CultureInfo.InvariantCulture);


                    pt.SetAliasesFromConcatenatedString(paperTypeNode.SelectSingleNode("Aliases").InnerText);

                    int priority;
                    if (!int.TryParse(paperTypeNode.SelectSingleNode("Priority").InnerText, out priority))
                    {
                        Logging.LogMessage("Error in Int32 parsing");
                        continue;
                    }
                    pt.Priority = priority;

                    paperTypes.Add(pt);
                    CalculateProgress(0, 25, paperTypeNodes.Count, ++count);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            try
            {
                int count = 0;

                foreach (XmlNode paperTypeNode in paperTypeNodes)
                {

                    // Creates one bundle per listed size, with an empty bundle ID and the type's
                    // parsed ID; a type that lists three sizes yields three bundles.
                    foreach (XmlNode papersizeNode in paperTypeNode.SelectNodes("PaperSizes/PaperSizeID"))
                    {
                        Guid ptId;
                        if (!Guid.TryParse(paperTypeNode.SelectSingleNode("ID").InnerText, out ptId))
                        {
                            Logging.LogMessage("Error in Guid parsing");
                            continue;
                        }

                        Guid psId;
                        if (!Guid.TryParse(papersizeNode.InnerText, out psId))
                        {
                            Logging.LogMessage("Error in Guid parsing");
                            continue;
                        }

                        paperBundles.Add(new Paper(Guid.Empty, ptId, psId));
                    }

                    CalculateProgress(25, 50, paperTypeNodes.Count, ++count);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            try
            {
                int count = 0;

                foreach (XmlNode paperTypeNode in paperTypeNodes)
                {
                    XmlNodeList printerIdNodes = paperTypeNode.SelectNodes("PrinterTypes/PrinterTypeID");
                    XmlNodeList advancedPaperNodes = paperTypeNode.SelectNodes("AdvancedPapers/PrinterTypePaper");

                    // For each printer type of the media, the first AdvancedPapers entry whose
                    // PrinterType matches supplies the assignment ID and settings; entries with an
                    // unparsable PrinterType are passed over.
                    foreach (XmlNode printerIdNode in printerIdNodes)
                    {
                        Guid printerId;
                        if (!Guid.TryParse(printerIdNode.InnerText, out printerId))
                        {
                            Logging.LogMessage("Error in Guid parsing");
                            continue;
                        }

                        Guid paperTypeId;
                        if (!Guid.TryParse(paperTypeNode.SelectSingleNode("ID").InnerText, out paperTypeId))
                        {
                            Logging.LogMessage("Error in Guid parsing");
                            continue;
                        }

                        Guid id = Guid.Empty;
                        string advancedPaperSettings = null;
                        foreach (XmlNode advancedPaperNode in advancedPaperNodes)
                        {
                            Guid advancedPrinterId;
                            if (!Guid.TryParse(advancedPaperNode.SelectSingleNode("PrinterType").InnerText, out advancedPrinterId))
                            {
                                Logging.LogMessage("Error in Guid parsing");
                                continue;
                            }

                            if (printerId == advancedPrinterId)
                            {
                                // On failure TryParse leaves id empty and the search moves on, so
                                // a later matching entry can still supply the ID.
                                if (!Guid.TryParse(advancedPaperNode.SelectSingleNode("ID").InnerText, out id))
                                {
                                    Logging.LogMessage("Error in Guid parsing");
                                    continue;
                                }

                                // skip assignments with no advanced media settings (existed in version before 7104)
                                XmlNode advancedPaperSettingsNode = advancedPaperNode.SelectSingleNode("AdvancedPaper");
                                // The search stops here with the ID already parsed, so the
                                // assignment below is still created, with null settings.
                                if (advancedPaperSettingsNode == null || string.IsNullOrEmpty(advancedPaperSettingsNode.InnerXml))
                                {
                                    break;
                                }

                                // Rebuilds the AdvancedPaper element with only its type attribute
                                // and its inner XML as the settings string for the assignment; a
                                // missing type attribute throws and ends this pass.
                                XmlTextWriterString advancedPaperXmlStr = new XmlTextWriterString();

                                advancedPaperXmlStr.WriteStartElement("AdvancedPaper");
                                advancedPaperXmlStr.WriteAttributeString("type", advancedPaperSettingsNode.Attributes["type"].Value);
                                advancedPaperXmlStr.WriteRaw(advancedPaperSettingsNode.InnerXml);
                                advancedPaperXmlStr.WriteEndElement();

                                advancedPaperSettings = advancedPaperXmlStr.GetXml();
                                break;
                            }
                        }

                        // skip assignments with no advanced media settings (existed in version before 7104)
                        if (id != Guid.Empty)
                        {
                            // Only printer types for which a matching entry yielded an ID get an
                            // assignment; a printer type without any AdvancedPapers entry is left
                            // out.
                            paperAssignments.Add(new PrinterTypePaperAssignment(
                                id,
                                printerId,
                                paperTypeId,
                                advancedPaperSettings));
                        }
                    }

                    CalculateProgress(50, 75, paperTypeNodes.Count, ++count);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            return true;
        }

        /// <summary>
        /// Sets every paper type that is active, or whose new paper name is set but not yet in use,
        /// to deactivated with its new name in use, and writes them in one batch. It then stores
        /// the largest DateTime, formatted with the invariant short date pattern, as the scheduled
        /// exchange date, and throws when that write does not succeed.
        /// </summary>
        private void ResetAllQuarorioActivationStatusesAndNewMediaNameUse()
        {
            var papers = _cpSystem.SystemPools.PaperPool.GetPaperTypesArray();

            if (papers != null && papers.Length != 0)
            {
                List<PaperTypeClass> handledPapers = new List<PaperTypeClass>();

                foreach (var paper in papers)
                {
                    if (paper.ActivationStatus != ActivationStatus.Deactivated ||
                        (!String.IsNullOrEmpty(paper.NewPaperName) && !paper.NewPaperNameInUse))
                    {
                        paper.NewPaperNameInUse = true;
                        paper.ActivationStatus = ActivationStatus.Deactivated;
                        handledPapers.Add(paper);
                    }
                }

                if (handledPapers.Count > 0)
                {
                    _cpSystem.SystemPools.PaperPool.UpdatePapers(handledPapers.ToArray());
                }
            }
            
            if (!_cpSystem.SystemPools.InfoTablePool.WriteInfo(DETAILS_ID_NEW_QUARORIO_PROOF_MEDIA, DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE, DateTime.MaxValue.ToString("d", CultureInfo.InvariantCulture)).Succeeded)
            {
                throw new ApplicationException("Could not write to database. Db key: " + DETAILS_KEY_NEW_QUARORIO_PROOF_MEDIA_SCHEDULED_EXCHANGE_DATE);
            }
        }
    }
}
