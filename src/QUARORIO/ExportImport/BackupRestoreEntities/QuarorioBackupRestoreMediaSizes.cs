/*
 * Backs up and restores user-defined media sizes. Backup writes each user-defined size's settings
 * XML as a PaperSize element under a PaperSizes root. Restore loads every PaperSize element under
 * EnvironmentBackup/PaperSizes and, when the imposition proofer license is missing, drops sizes
 * used only by imposition proofer printers. It then removes repeated IDs and writes the remaining
 * sizes to the database in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.Interfaces;
using System.Xml;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    public class QuarorioBackupRestoreMediaSizes : QuarorioBaseBackupRestoreTask
    {
        public QuarorioBackupRestoreMediaSizes(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler) :
            base(cpSystem, removedEntitiesHandler)
        {
            _logItem.TaskName = Resources.SysBcpRst_MediaSizes_task_name;
        }

        public override XmlDocument Backup()
        {
            OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));

            List<string> logMsgs = new List<string>();

            // create backup.xml content
            PaperSizeSettings[] paperSizes = _cpSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(Guid.Empty);
            XmlDocument bcpXmlDoc = new XmlDocument();


            // With no sizes in the pool the returned document has no root element; with sizes but
            // none user-defined it is an empty PaperSizes element.
            if (paperSizes.Length != 0)
            {
                bcpXmlDoc.LoadXml(string.Format("<{0}/>", "PaperSizes"));
                for (int i = 0; i < paperSizes.Length; i++)
                {
                    // Progress uses the index among all sizes, so when the last size is not
                    // user-defined the reported value stops short of 100.
                    if (paperSizes[i].UserDefined)
                    {
                        XmlDocument paperSizeSettingsXmlDoc = new XmlDocument();
                        paperSizeSettingsXmlDoc.LoadXml(paperSizes[i].GetXml());

                        XmlNode paperSizeNode = bcpXmlDoc.CreateNode(XmlNodeType.Element, "PaperSize", "");
                        // Keeps only the children of the settings root, re-wrapped in PaperSize,
                        // which Restore hands back to LoadFromXml as OuterXml.
                        paperSizeNode.InnerXml = paperSizeSettingsXmlDoc.DocumentElement.InnerXml;
                        bcpXmlDoc.DocumentElement.AppendChild(paperSizeNode);
                        logMsgs.Add(string.Format(Resources.MediaSizeNameAndId, paperSizes[i].Name, paperSizes[i].ID));
                        CalculateProgress(0, 100, ((double)(i + 1) / (double)paperSizes.Length) * 100);
                    }
                }
            }

            LogSuccess(Resources.SysBcpRst_MediaSizes_Bcp_success_msg);

            _logItem.TaskResult = CheckLogItemFinalResult();

            OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, logMsgs));

            return bcpXmlDoc;
        }


        public override bool Restore(XmlDocument restoreXmlDoc)
        {
            CalculateProgress(0, 100, 0);

            List<string> logMsgs = new List<string>();

            // restore
            bool restoreResult = restoreXmlDoc != null;
            if(restoreResult)
            {
                XmlNodeList paperSizeNodes = restoreXmlDoc.SelectNodes("EnvironmentBackup/PaperSizes/PaperSize");

                if (paperSizeNodes.Count != 0)
                {
                    List<PaperSizeSettings> paperSizes = new List<PaperSizeSettings>();

                    //load papersizes
                    for (int i = 0; i < paperSizeNodes.Count; i++)
                    {
                        PaperSizeSettings paperSizeSettings = new PaperSizeSettings();
                        // A size that fails to load is logged as an error and makes the result
                        // false, while loading continues with the remaining nodes.
                        if (paperSizeSettings.LoadFromXml(paperSizeNodes[i].OuterXml))
                        {
                            paperSizes.Add(paperSizeSettings);
                        }
                        else
                        {
                            LogError(Resources.SysBcpRst_MediaSizes_Rst_failedToRst_msg);
                            restoreResult = false;
                        }

                        CalculateProgress(0, 50, paperSizeNodes.Count, i);
                    }

                    // remove duplicates from file for some unknowns yet reason (2 same ceo mediasizes were stored into a bcp file <ID=23bbb5c3-af00-4ee2-84b8-d71b91684310>)
                    Dictionary<Guid, PaperSizeSettings> paperSizesDic = new Dictionary<Guid, PaperSizeSettings>();

                    for (int i = 0; i < paperSizes.Count; i++)
                    {
                        if (!IsImpositionProoferUsingMediaSizeOnly(paperSizes[i], restoreXmlDoc))
                        {
                            // The first size with a given ID wins; a repeat is still added to
                            // logMsgs, so the finish event can list an ID twice.
                            if (!paperSizesDic.ContainsKey(paperSizes[i].ID))
                            {
                                paperSizesDic.Add(paperSizes[i].ID, paperSizes[i]);
                            }
                            logMsgs.Add(string.Format(Resources.MediaSizeNameAndId, paperSizes[i].Name, paperSizes[i].ID));
                            CalculateProgress(50, 90, paperSizes.Count, i);
                        }
                    }

                    string errorMsg;
                    // All distinct sizes go to the database in one update; on failure only the
                    // resource message is logged, not errorMsg.
                    if (!_cpSystem.SystemDB.DBGUI.UpdatePaperSizes(paperSizesDic.Values, out errorMsg))
                    {
                        LogError(Resources.SysBcpRst_MediaSizes_Rst_failedToUpdate_msg);
                        restoreResult = false;
                    }
                    else
                    {
                        LogSuccess(Resources.SysBcpRst_MediaSizes_Rst_success_msg);
                    }
                }
                else
                {
                    LogSuccess(Resources.SysBcpRst_MediaSizes_Rst_zeroMSizezFound_msg);
                }
            }

            _logItem.TaskResult = CheckLogItemFinalResult();
            CalculateProgress(0, 100, 100);

            OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, logMsgs));

            return restoreResult;
        }

        /// <summary>
        /// True only when the imposition proofer license is unavailable and every printer in the
        /// backup that uses this size is of the imposition proofer type, with at least one such
        /// printer. If both a proofer printer and a printer of another type use the size, it
        /// returns false on reaching the other one. If no printer uses the size, it also returns
        /// false. Malformed Size or Type/ID text makes the Guid constructor throw out of Restore.
        /// </summary>
        private bool IsImpositionProoferUsingMediaSizeOnly(PaperSizeSettings paperSizeSettings, XmlDocument restoreXmlDoc)
        {
            if (_cpSystem.ProductInfo.IsImpositionProoferLicenseAvailable())
            {
                return false;
            }

            XmlNodeList printerNodes = restoreXmlDoc.SelectNodes("EnvironmentBackup/Printers/Printer");

            bool isOnlyMediaSize = false;

            foreach (XmlNode printerNode in printerNodes)
            {
                var mediaSizeId = new Guid(printerNode.SelectSingleNode("PaperSizeType/Size").InnerText);

                if (paperSizeSettings.ID != mediaSizeId)
                {
                    continue;
                }

                var printerTypeId = new Guid(printerNode.SelectSingleNode("Type/ID").InnerText);

                if (printerTypeId != ImpositionProoferConstants.ImpositionProoferTypeId)
                {
                    return false;
                }


                isOnlyMediaSize = true;
            }

            return isOnlyMediaSize;
        }
    }
}
