/*
 * Backs up the channel mapping rule sets held in the system database into an XML document rooted
 * at ChannelMappingRuleSets, and writes them back on restore. Backup reads all rules as one XML
 * string and turns each ChannelMappingRule node into an entity. It then serializes the entities as
 * the root's inner XML, reporting progress as it goes. Restore finds ChannelMappingRuleSets under
 * EnvironmentBackup, passes its outer XML through RestoreArchivedFiles, loads the text that comes
 * back, and sends each rule to the database one at a time. Both paths share _xmlDocument, and
 * GetAllMappingRules must fill _channelMappingRules before CreateChannelMappingRule serializes
 * them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using QUARORIO.CP.SpotColors;
using QUARORIO.Db;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
	public class QuarorioBackupRestoreChannelMappingsRuleSet : QuarorioBaseBackupRestoreTask
	{
		#region Fields

		/// <summary>
		/// Holds the document Backup is building and returns, set to null when Backup fails; during
		/// Restore it holds the XML loaded from the archive.
		/// </summary>
		private XmlDocument _xmlDocument;
		/// <summary>
		/// Filled by GetAllMappingRules; it stays null when the database returns no XML, and
		/// CreateChannelMappingRule then writes nothing.
		/// </summary>
		private List<ChannelMappingRuleEntity> _channelMappingRules;

		#endregion

		#region ILocalBackupRestoreTask implementation

		#region Constructors

		public QuarorioBackupRestoreChannelMappingsRuleSet(ICPSystem cpSystem, Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
			: base(cpSystem, removedEntitiesHandler)
		{
			// This localized name is what OnBackupStarted reports, together with the log item's
			// ID.
			_logItem.TaskName = QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_ChannelMappingRuleSets_task_name;
		}

		#endregion

		public override XmlDocument Backup()
		{
			OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));
			// Exceptions from loading the database XML or from entity serialization end in the
			// catch block, so the caller gets null rather than an exception.
			try
			{
				List<string> auxDataForGui = new List<string>();
				// A new document on each call keeps a second Backup from carrying over nodes from
				// the first.
				_xmlDocument = new XmlDocument();

				XmlNode channelMappingsXml = _xmlDocument.CreateElement("ChannelMappingRuleSets");
				_xmlDocument.AppendChild(channelMappingsXml);
				// The rules must be loaded before CreateChannelMappingRule fills the root element
				// appended just above.
				GetAllMappingRules();
				CreateChannelMappingRule();
				LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_ChannelMappingRuleSets_Bcp_success_msg);
				_logItem.TaskResult = CheckLogItemFinalResult();
				OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, auxDataForGui));
			}
			catch
			{
				// The failure text goes through LogError, so the log item is marked as an
				// error by this path.
				LogError(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_ChannelMappingRuleSets_Bcp_failed_msg);
				_xmlDocument = null;
				_logItem.TaskResult = CheckLogItemFinalResult();
				OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, new List<string>()));
			}
			// Null after a failure; otherwise a ChannelMappingRuleSets root, which is empty when
			// there are no rules.
			return _xmlDocument;
		}

		public override bool Restore(System.Xml.XmlDocument restoreXmlDoc)
		{
			CalculateProgress(0, 100, 0);

			List<string> auxDataForGui = new List<string>();

			// Only a null document makes Restore return false at once; a backup without a
			// ChannelMappingRuleSets node still logs success and returns true.
			bool overalResult = restoreXmlDoc != null;
			if (overalResult)
			{
				XmlNode docChannelMappingRuleSets = restoreXmlDoc.SelectSingleNode("EnvironmentBackup/ChannelMappingRuleSets");
				if (docChannelMappingRuleSets != null)
				{
					string decryptmappingXml = String.Empty;
					// RestoreArchivedFiles returns the XML to load through its out parameter; when
					// it reports failure nothing is loaded, Restore returns false, and the success
					// message below is still logged.
					overalResult = RestoreArchivedFiles(docChannelMappingRuleSets.OuterXml, out decryptmappingXml);
					if (overalResult)
					{
						_xmlDocument = new XmlDocument();
						_xmlDocument.LoadXml(decryptmappingXml);
						RestoreChannelMappingRuleSets();
					}
				}

				LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_ChannelMappingRuleSets_Rst_success_msg);
			}
			else
			{
				LogError(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_ChannelMappingRuleSets_Rst_failed_msg);
			}
			_logItem.TaskResult = CheckLogItemFinalResult();

			// Progress is set to 100 on every path, including when nothing was restored.
			CalculateProgress(0, 100, 100);
			OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, auxDataForGui));

			return overalResult;
		}

		#endregion

		#region Private methods
		private void CreateChannelMappingRule()
		{
			// Null means the database returned no XML, and an empty list means no rule parsed; in
			// both cases the root stays empty.
			if(_channelMappingRules== null || (_channelMappingRules != null && _channelMappingRules.Count == 0)) 
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			XmlNode node = _xmlDocument.SelectSingleNode("ChannelMappingRuleSets");

			if (node != null)
			{
				// Counting from 1 makes the last rule report 100; with 4 rules progress goes 25,
				// 50, 75, 100.
				int indexMappingRule = 1;
				foreach (ChannelMappingRuleEntity mappingRule in _channelMappingRules)
				{
					sb.Append(mappingRule.GetXmlDocumentElement());
					CalculateProgress(0, 100, (double)indexMappingRule / _channelMappingRules.Count * 100);
					indexMappingRule++;
				}
			}
			// Setting InnerXml parses the joined element strings into child nodes of the root, in
			// list order.
			node.InnerXml = sb.ToString();
		}

		private void GetAllMappingRules()
		{
			string channelMappingsXml = string.Empty;
			// The database fills the string by reference; a null or empty result leaves
			// _channelMappingRules as it was.
			_cpSystem.SystemDB.DBCommon.GetChannelMapingRuleSets(ref channelMappingsXml);
			if (!string.IsNullOrEmpty(channelMappingsXml))
			{
				_channelMappingRules = new List<ChannelMappingRuleEntity>();
				XmlDocument document = new XmlDocument();
				document.LoadXml(channelMappingsXml);
				// Rules are read from a ChannelMappingRules root, while Backup writes them under
				// ChannelMappingRuleSets.
				XmlNodeList documentChannelMappingRules = document.SelectNodes("ChannelMappingRules/ChannelMappingRule");
				foreach (XmlNode documentChannelMappingRule in documentChannelMappingRules)
				{

					ChannelMappingRuleEntity channelMappingRule = new ChannelMappingRuleEntity();
					// A rule whose SetXml returns false is dropped without a log entry, so the
					// backup can hold fewer rules than the database.
					if (channelMappingRule.SetXml(documentChannelMappingRule.OuterXml))
					{
						_channelMappingRules.Add(channelMappingRule);
					}
				}
			}
		}

		private void RestoreChannelMappingRuleSets()
		{
			// Only direct ChannelMappingRule children of the restored root are sent to the
			// database; other nodes are ignored.
			XmlNodeList docChannelMappingRules = _xmlDocument.DocumentElement.SelectNodes("ChannelMappingRule");
			if(docChannelMappingRules != null && docChannelMappingRules.Count > 0)
			{
				_channelMappingRules = new List<ChannelMappingRuleEntity>();
				for (int i = 0; i < docChannelMappingRules.Count; i++)
				{
					XmlDocument docChannelMappingRule = new XmlDocument();
					// Each rule is copied into its own document because
					// UpdateChannelMappingRuleSet takes an XmlDocument.
					docChannelMappingRule.LoadXml(docChannelMappingRules[i].OuterXml);
					_cpSystem.SystemDB.DBCommon.UpdateChannelMappingRuleSet(docChannelMappingRule);
					// This overload takes the total count and the zero-based index, unlike the
					// percentage form used during backup.
					CalculateProgress(0, 100, docChannelMappingRules.Count, i);
				}
			}
		}
		#endregion
	}
}
