/*
 * Converts the stored label templates into one XML document for backup, and on restore adds
 * templates read back from a backup document to the database. Backup fetches the templates and
 * parses each one's XML. It rewrites the designer file path through UpdateDesignerFilepath, then
 * copies the result under a LabelTemplate element inside a LabelTemplates root and reports
 * progress by position. Restore reads the LabelTemplate elements under
 * EnvironmentBackup/LabelTemplates and passes each through RestoreArchivedFiles. It then builds an
 * entity with SetXml and adds it. Both directions record outcomes on the inherited _logItem and
 * finish by raising a finished event with it.
 */
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    public class QuarorioBackupRestoreLabelTemplates : QuarorioBaseBackupRestoreTask
    {
        public QuarorioBackupRestoreLabelTemplates(ICPSystem cpSystem, Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, removedEntitiesHandler)
        {
            // The task name is set once here so the started and finished events and all log
            // entries of this task carry it.
            _logItem.TaskName = Resources.SysBcpRst_LabelTemplates_task_name;
        }

        public override XmlDocument Backup()
        {
            BackupRestoreJobStartedEventArgs backupJobStartedEventArgs = new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID);
            OnBackupStarted(backupJobStartedEventArgs);

            List<string> exceptionsList = new List<string>();
            XmlDocument xmlDoc = new XmlDocument();
            // Restore searches EnvironmentBackup/LabelTemplates/LabelTemplate, so the root and
            // child element names written here must stay in step with that path.
            xmlDoc.LoadXml(string.Format("<{0}/>", "LabelTemplates"));
            List<LabelTemplateEntity> labelTemplates = _cpSystem.SystemDB.Entities.LabelTemplates.GetLabelTemplates(true);

            if (labelTemplates != null && labelTemplates.Count > 0)
            {
                int iterator = 1;
                foreach (LabelTemplateEntity item in labelTemplates)
                {
                    string strLabelTemplateXML = item.GetXml();
                    // A template with empty XML is skipped and does not advance iterator. With
                    // four templates where the second is empty, progress goes 25, 50, 75 and never
                    // reaches 100.
                    if (!string.IsNullOrEmpty(strLabelTemplateXML))
                    {
                        XmlDocument labelTemplateXmlDoc = new XmlDocument();
                        labelTemplateXmlDoc.LoadXml(strLabelTemplateXML);
                        // The path is rewritten on the parsed copy before its inner XML is taken,
                        // so the rewritten path and added attributes end up in the backup.
                        UpdateDesignerFilepath(labelTemplateXmlDoc);
                        XmlNode rootNode = xmlDoc.CreateNode(XmlNodeType.Element, "LabelTemplate", string.Empty);
                        // Only the inner XML is copied, so the template's own root element name
                        // and its attributes are replaced by the LabelTemplate element.
                        rootNode.InnerXml = labelTemplateXmlDoc.DocumentElement.InnerXml;

                        xmlDoc.DocumentElement.AppendChild(rootNode);
                        // Despite its name, exceptionsList here collects one name-and-id entry per
                        // backed-up template, and it travels to listeners in the finished event.
                        exceptionsList.Add(string.Format(Resources.LabelTemplateNameAndId, item.Name, item.Id));
                        // Progress is the share of templates handled so far. With three templates
                        // the calls pass about 33.3, 66.7 and 100.
                        CalculateProgress(0, 100, ((double)iterator / (double)labelTemplates.Count) * 100);
                        iterator++;
                    }
                }
            }
            LogSuccess(Resources.SysBcpRst_LabelTemplates_Bcp_success_msg);
            // The final result comes from everything logged on _logItem, so missing designer files
            // logged by UpdateDesignerFilepath can change it even though the document is still
            // returned.
            _logItem.TaskResult = CheckLogItemFinalResult();

            BackupRestoreJobFinishedEventArgs backupJobFinishedEventArgs = new BackupRestoreJobFinishedEventArgs(_logItem, exceptionsList);
            OnBackupFinished(backupJobFinishedEventArgs);
            return xmlDoc;
        }

        public override bool Restore(XmlDocument restoreXmlDoc)
        {
            CalculateProgress(0, 100, 0);

            List<string> exceptionsList = new List<string>();
            // A null document makes the result false and skips all work, but the finished event is
            // still raised below.
            bool successfulRestore = restoreXmlDoc != null;

            if (successfulRestore)
            {
                XmlNodeList lstLabelTemplates = restoreXmlDoc.SelectNodes("EnvironmentBackup/LabelTemplates/LabelTemplate");
                if (lstLabelTemplates != null && lstLabelTemplates.Count > 0)
                {
                    foreach (XmlNode labelTemplate in lstLabelTemplates)
                    {
                        string labelTemplateXML = string.Empty;
                        // A failed RestoreArchivedFiles marks the whole restore as failed, yet the
                        // loop goes on, and the template is still added if it produced non-empty
                        // XML.
                        if (!RestoreArchivedFiles(labelTemplate.OuterXml, out labelTemplateXML))
                        {
                            successfulRestore = false;
                        }
                        if (!string.IsNullOrEmpty(labelTemplateXML))
                        {
                            LabelTemplateEntity LabelTemplate = new LabelTemplateEntity();
                            LabelTemplate.SetXml(labelTemplateXML, _cpSystem.PathTranslator);
                            bool success = _cpSystem.SystemDB.Entities.LabelTemplates.AddLabelTemplate(LabelTemplate);

                            // A database add failure is only logged; it feeds the log item's
                            // result but not the value this method returns.
                            if (!success)
                            {
                                LogError(Resources.SysBcpRst_LabelTemplate_Rst_failed_msg);
                            }
                            else
                            {
                                LogSuccess(string.Format(Resources.SysBcpRst_LabelTemplate_Rst_success_msg, LabelTemplate.Name));
                            }
                        }
                    }
                }
            }

            _logItem.TaskResult = CheckLogItemFinalResult();
            CalculateProgress(0, 100, 100);

            BackupRestoreJobFinishedEventArgs backupJobFinishedEventArgs = new BackupRestoreJobFinishedEventArgs(_logItem, exceptionsList);
            OnRestoreFinished(backupJobFinishedEventArgs);
            return successfulRestore;
        }

        private void UpdateDesignerFilepath(XmlDocument labelTemplateXmlDoc)
        {
            // Only a LabelDesignerFilepath child with non-empty text is handled; templates without
            // one pass through unchanged.
            XmlNode designerFilepathNode = labelTemplateXmlDoc.DocumentElement.SelectSingleNode("LabelDesignerFilepath");

            if (designerFilepathNode != null && !string.IsNullOrEmpty(designerFilepathNode.InnerText))
            {
                //update file path and add original path attribute
                string updatedDesignerFilepath = ReplaceBaseDirWithAcronym(designerFilepathNode.InnerText);
                AddOriginalFilePathAttribute(labelTemplateXmlDoc, designerFilepathNode, updatedDesignerFilepath);
                // The existence check uses the node text as it stands after
                // AddOriginalFilePathAttribute has run.
                bool fileExists = File.Exists(designerFilepathNode.InnerText);
                if (!fileExists)
                {
                    // The template's Name child supplies the description in the missing-file
                    // message; the backup continues after logging.
                    string description = labelTemplateXmlDoc.DocumentElement.SelectSingleNode("Name").InnerText;
                    LogError(string.Format(Resources.SysBcpRstEntity_FileNotFoundWarrning_msg, Resources.LabelTemplate, description, designerFilepathNode.InnerText));
                }

                // The archived attribute records whether the file was found, together with the
                // system's PathTranslator.
                CommonHelpers.CommonHelpers.AddArchivedAttribute(labelTemplateXmlDoc, designerFilepathNode, fileExists, _cpSystem.PathTranslator);
            }
        }
    }
}
