/*
 * Backs up and restores smart hotfolder rule sets. Backup asks the database for the rule sets as
 * an XML string and keeps the SmartHotfolderRuleEntity elements whose SetXml succeeds in
 * _smartHotfolderRules. It then writes the concatenated GetXmlDocumentElement results of those
 * entities as the inner XML of a SmartHotfolderRuleSets root in _xmlDocument. Restore finds
 * EnvironmentBackup/SmartHotfolderRuleSets and runs it through RestoreArchivedFiles. It then
 * reloads the result into _xmlDocument and hands each SmartHotfolderRuleEntity element, as its own
 * document, to UpdateSmartHotfolderRuleSet. Both fields carry state between steps, so
 * GetAllSmartHotfolderRules has to run before CreateSmartHotfolderRule.
 */
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    public class QuarorioBackupRestoreSmartHotfolderRuleSet : QuarorioBaseBackupRestoreTask
    {
        private XmlDocument _xmlDocument;
        /// <summary>
        /// Filled by GetAllSmartHotfolderRules and read by CreateSmartHotfolderRule; it keeps its
        /// previous value when the database returns nothing.
        /// </summary>
        private List<SmartHotfolderRuleEntity> _smartHotfolderRules;

        public QuarorioBackupRestoreSmartHotfolderRuleSet(ICPSystem cpSystem, Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, removedEntitiesHandler)
        {
            _logItem.TaskName = Resources.SysBcpRst_SmartHotfolderRuleSets_task_name;
        }

        public override XmlDocument Backup()
        {
            BackupRestoreJobStartedEventArgs backupJobStartedEventArgs = new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID);
            OnBackupStarted(backupJobStartedEventArgs);

            List<string> exceptionsList = new List<string>();
            // Any exception while reading or building the rules logs an error and makes Backup
            // return null instead of a partial document.
            try
            {

                _xmlDocument = new XmlDocument();
                XmlNode rootElement = _xmlDocument.CreateElement("SmartHotfolderRuleSets");
                _xmlDocument.AppendChild(rootElement);
                GetAllSmartHotfolderRules();
                CreateSmartHotfolderRule();

                LogSuccess(Resources.SysBcpRst_SmartHotfolderRuleSets_Bcp_success_msg);
            }
            catch
            {
                LogError(Resources.SysBcpRst_ChannelMappingRuleSets_Bcp_failed_msg);
                _xmlDocument = null;
            }
            _logItem.TaskResult = CheckLogItemFinalResult();
            BackupRestoreJobFinishedEventArgs backupJobFinishedEventArgs = new BackupRestoreJobFinishedEventArgs(_logItem, exceptionsList);
            OnBackupFinished(backupJobFinishedEventArgs);
            return _xmlDocument;
        }

        public override bool Restore(XmlDocument restoreXmlDoc)
        {
            CalculateProgress(0, 100, 0);

            List<string> exceptionsList = new List<string>();
            bool successfulRestore = restoreXmlDoc != null;
            if (successfulRestore)
            {
                XmlNode rootNode = restoreXmlDoc.SelectSingleNode("EnvironmentBackup/SmartHotfolderRuleSets");
                if (rootNode != null)
                {
                    string strSmartHotfolderRuleSets = string.Empty;
                    successfulRestore = RestoreArchivedFiles(rootNode.OuterXml, out strSmartHotfolderRuleSets);
                    if (successfulRestore)
                    {
                        _xmlDocument = new XmlDocument();
                        _xmlDocument.LoadXml(strSmartHotfolderRuleSets);
                        RestoreSmartHotfolderRuleSets();
                    }
                }
                LogSuccess(Resources.SysBcpRst_ChannelMappingRuleSets_Rst_success_msg);
            }
            else
            {
                LogError(Resources.SysBcpRst_ChannelMappingRuleSets_Rst_failed_msg);
            }

            _logItem.TaskResult = CheckLogItemFinalResult();
            CalculateProgress(0, 100, 100);

            BackupRestoreJobFinishedEventArgs backupJobFinishedEventArgs = new BackupRestoreJobFinishedEventArgs(_logItem, exceptionsList);
            OnRestoreFinished(backupJobFinishedEventArgs);
            return successfulRestore;
        }

        private void CreateSmartHotfolderRule()
        {
            // With no rules the root stays an empty SmartHotfolderRuleSets element.
            if (_smartHotfolderRules == null || (_smartHotfolderRules != null && _smartHotfolderRules.Count == 0))
            {
                return;
            }

            StringBuilder strNode = new StringBuilder();
            XmlNode rootNode = _xmlDocument.SelectSingleNode("SmartHotfolderRuleSets");

            if (rootNode != null)
            {
                foreach (SmartHotfolderRuleEntity smartHotfolderRuleEntity in _smartHotfolderRules)
                {
                    // Each entity's XML is gathered as text first, so the root receives all rules
                    // in one assignment in database order.
                    strNode.Append(smartHotfolderRuleEntity.GetXmlDocumentElement());
                }
            }
            // Assigning InnerXml parses the gathered text and replaces any existing children; text
            // that is not well-formed throws and is caught in Backup.
            rootNode.InnerXml = strNode.ToString();
        }

        private void GetAllSmartHotfolderRules()
        {
            string response = string.Empty;
            // The database result comes back through the ref parameter; an empty string leaves
            // _smartHotfolderRules unchanged.
            _cpSystem.SystemDB.DBCommon.GetSmartHotfolderRuleSets(ref response);

            if (!string.IsNullOrEmpty(response))
            {
                _smartHotfolderRules = new List<SmartHotfolderRuleEntity>();

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(response);

                XmlNodeList routingEntities = xmlDocument.SelectNodes("SmartHotfolderRules/SmartHotfolderRuleEntity");
                foreach (XmlNode itemNode in routingEntities)
                {
                    SmartHotfolderRuleEntity smartHotfolderRuleEntity = new SmartHotfolderRuleEntity();
                    // Entities whose SetXml returns false are dropped from the backup without any
                    // log entry.
                    bool success = smartHotfolderRuleEntity.SetXml(itemNode.OuterXml);

                    if (success)
                    {
                        _smartHotfolderRules.Add(smartHotfolderRuleEntity);
                    }
                }
            }
        }

        private void RestoreSmartHotfolderRuleSets()
        {
            // Only direct SmartHotfolderRuleEntity children of the restored root are applied.
            XmlNodeList lstSmartHotfolderRules = _xmlDocument.DocumentElement.SelectNodes("SmartHotfolderRuleEntity");

            if (lstSmartHotfolderRules != null && lstSmartHotfolderRules.Count > 0)
            {
                _smartHotfolderRules = new List<SmartHotfolderRuleEntity>();

                for (int i = 0; i < lstSmartHotfolderRules.Count; i++)
                {
                    XmlDocument smartHotfolderRuleEntity = new XmlDocument();
                    // Each rule is loaded into its own document so the database update receives
                    // exactly one rule per call.
                    smartHotfolderRuleEntity.LoadXml(lstSmartHotfolderRules[i].OuterXml);

                    _cpSystem.SystemDB.DBCommon.UpdateSmartHotfolderRuleSet(smartHotfolderRuleEntity);

                    // Progress is reported from the total count and the zero-based index of the
                    // rule just applied.
                    CalculateProgress(0, 100, lstSmartHotfolderRules.Count, i);
                }
            }
        }
    }
}
