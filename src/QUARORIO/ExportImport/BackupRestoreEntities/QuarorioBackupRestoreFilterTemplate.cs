/*
 * Backs up every filter template in the system pool into one XML document, and restores templates
 * from such a document. Backup serializes each template and copies it under a FilterTemplates
 * root. For each ICC profile file path it records the base-directory-replaced form, logs an error
 * when the file is missing and passes the file's existence to AddArchivedAttribute. Restore hands
 * each template node to RestoreArchivedFiles, deserializes the result and then pushes every
 * template into the filter template pool. Progress is split between these two passes, and the
 * method ends with logging, a finished event and a boolean result.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Types;
using QUARORIO.Caching.Interfaces;

using QUARORIO.ExportImport.Interfaces;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    /// <summary>
    /// Task for filter templates; it uses the log item, the system object and the logging, progress
    /// and path-attribute helpers it inherits.
    /// </summary>
    public class QuarorioBackupRestoreFilterTemplate : QuarorioBaseBackupRestoreTask
    {
        #region Constructor

        public QuarorioBackupRestoreFilterTemplate(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler) : 
            base(cpSystem, removedEntitiesHandler)
        {
            // The task name is set at construction, so the started event and every log entry carry
            // it from the first call on.
            _logItem.TaskName = Resources.SysBcpRst_FilterTemplates_task_name;
        }
        #endregion

        #region IBackupRestoreTask methods

        public override XmlDocument Backup()
        {
            OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));

            var items = new List<string>();
            var filterTemplates = _cpSystem.SystemPools.FilterTemplatePool.GetAllFilterTemplates();
            var filterTmpltsNodesList = new XmlDocument();
            // Root element that each serialized template is appended under; with an empty pool the
            // method returns just this empty root.
            filterTmpltsNodesList.LoadXml(string.Format("<{0}/>", "FilterTemplates"));

            for (int itemIdx = 0; itemIdx < filterTemplates.Length; itemIdx++)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Each template is first loaded into a separate document because the serializer
                // yields a string. ImportNode with a deep copy is needed because a node can only
                // be appended to the document that owns it.
                xmlDoc.LoadXml(GenericXmlTypeClassSerializer.SaveXmlToString(filterTemplates[itemIdx]));

                XmlNode filterTmlpNode = filterTmpltsNodesList.ImportNode(xmlDoc.DocumentElement, true);
                filterTmpltsNodesList.DocumentElement.AppendChild(filterTmlpNode);

                items.Add(string.Format(Resources.FilterTemplateNameAndId, filterTemplates[itemIdx].Name));

                // Paths are edited on the imported node, so the changes land in the returned
                // document and not in the separate one.
                XmlNodeList filterNodes = filterTmlpNode.SelectNodes("ICCProfileFilters/ICCProfileFilter");
                for (int filterIdx = 0; filterIdx < filterNodes.Count; filterIdx++)
                {
                     // Each ICCProfileFilter is expected to carry an ICCProfileFile element whose
                     // text is the profile's path.
                     XmlNode icxProfilePathNode = filterNodes[filterIdx].SelectSingleNode("ICCProfileFile");

                    // replace base directory
                    string updatedProfilePath = ReplaceBaseDirWithAcronym(icxProfilePathNode.InnerText);

                    // add OriginalFilePath attribute
                    AddOriginalFilePathAttribute(filterTmpltsNodesList, icxProfilePathNode, updatedProfilePath);

                    // check if file exists on disk
                    bool fileExists = System.IO.File.Exists(icxProfilePathNode.InnerText);
                    // The existence check uses the node's text as it stands; a missing file only
                    // logs an error and the backup goes on.
                    if (!fileExists)
                    {
                        LogError(Resources.SysBcpRst_FileNotFoundWarrning_msg + icxProfilePathNode.InnerText);
                    }

                    // The existence result goes to AddArchivedAttribute, so a profile found on
                    // disk is marked archived and a missing one is not.
                    CommonHelpers.CommonHelpers.AddArchivedAttribute(filterTmpltsNodesList, icxProfilePathNode, fileExists, _cpSystem.PathTranslator);
                }

                // Progress is the share of templates done: with 4 templates it reports 25, 50, 75
                // and 100.
                CalculateProgress(0, 100, ((double)(itemIdx + 1) / (double)filterTemplates.Length) * 100);
            }

            LogSuccess(Resources.SysBcpRst_FilterTemplates_Bcp_success_msg);
            // TaskResult is set before OnBackupFinished so that handlers see the final result in
            // the log item.
            _logItem.TaskResult = CheckLogItemFinalResult();
            OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, items));
            return filterTmpltsNodesList;
        }

        public override bool Restore(XmlDocument restoreXmlDoc)
        {
            // Progress starts at zero even for a null document; the finishing steps at the end
            // still run in that case.
            CalculateProgress(0, 100, 0);

            List<string> items = new List<string>();
            // A null document makes the result false and skips straight to the final logging and
            // event.
            bool success = restoreXmlDoc != null;
            if (success)
            {
                // Templates are read from beneath an EnvironmentBackup root, so this method
                // expects the full backup document rather than the bare FilterTemplates element
                // that Backup returns.
                XmlNodeList filterTemplateXmlNodes = restoreXmlDoc.SelectNodes("EnvironmentBackup/FilterTemplates/FilterTemplate");
                if (filterTemplateXmlNodes.Count != 0)
                {
                    List<IFilterTemplate> filterTemplatesList = new List<IFilterTemplate>();

                    for (int filterTemplateIdx = 0; filterTemplateIdx < filterTemplateXmlNodes.Count; filterTemplateIdx++)
                    {
                        // replace all paths with current sys ones and restore archived files (file validation happens here)
                        string newXmlStr;
                        // A failure here only marks the task as failed; the XML it returns is
                        // still deserialized, so the template can be restored anyway.
                        if (!RestoreArchivedFiles(filterTemplateXmlNodes[filterTemplateIdx].OuterXml, out newXmlStr))// in case an error appeared while restoring archived files
                        {
                            success = false;;
                        }

                        // deserialize xml
                        IFilterTemplate filterTemplate = (IFilterTemplate)GenericXmlTypeClassSerializer.LoadXmlFromString(newXmlStr);
                        // A null result drops this template from the update pass and fails the
                        // task, but the loop goes on.
                        if (filterTemplate != null)
                        {
                            filterTemplatesList.Add(filterTemplate);
                        }
                        else
                        {
                            LogError(Resources.SysBcpRst_FilterTemplates_Rst_failedToRst_msg);
                            success = false;
                        }
                        // The first pass fills progress from 0 to 50 in proportion to parsed
                        // nodes; the update pass below fills 50 to 100.
                        CalculateProgress(0, 50, filterTemplateXmlNodes.Count, filterTemplateIdx);
                    }

                    // update filter templates
                    bool allTemplatesSucceeded = true;
                    for (int templateIdx = 0; templateIdx < filterTemplatesList.Count; templateIdx++)
                    {
                        // Each template is updated on its own: one failed update neither stops the
                        // loop nor undoes earlier ones, and only successfully updated names go
                        // into the finished event's item list.
                        if (_cpSystem.SystemPools.FilterTemplatePool.UpdateFilterTemplatePool(filterTemplatesList[templateIdx]).Succeeded)
                        {
                            // success: keep track to send Notification
                            items.Add(string.Format(Resources.FilterTemplateNameAndId,
                                                    filterTemplatesList[templateIdx].Name));
                        }
                        else
                        {
                            // error: didn't update this filter template; go on to the next
                            allTemplatesSucceeded = false;
                        }
                        CalculateProgress(50, 100, filterTemplatesList.Count, templateIdx);
                    }
                    if (allTemplatesSucceeded)
                    {
                        LogSuccess(Resources.SysBcpRst_FilterTemplates_Rst_success_msg);
                    }
                    else
                    {
                        // One combined error is logged for all failed updates, whichever templates
                        // they were.
                        LogError(Resources.SysBcpRst_FilterTemplates_Rst_failedToUpdate_msg);
                        success = false;
                    }
                }
                else
                {
                    // An empty FilterTemplates section is logged as success and leaves the result
                    // true.
                    LogSuccess(Resources.SysBcpRst_FilterTemplates_Rst_zeroFilterTmpltsFound_msg);
                }
            }
            _logItem.TaskResult = CheckLogItemFinalResult();
            // Progress is set to 100 whichever path was taken.
            CalculateProgress(0, 100, 100);
            OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, items));
            // True only if the document was non-null and no archive restore, deserialization or
            // pool update failed.
            return success;
        }
        #endregion
    }
}
