/*
 * Backs up every remote site in the remote site pool into a RemoteSites XML document and restores
 * the sites into that pool. Backup writes the current machine name and a RestoreForExternals flag
 * fixed to false, then appends each site's RemoteSite node. Restore reads both values back from
 * EnvironmentBackup/RemoteSites. It rebuilds each site and pushes it into the pool only when the
 * stored machine name equals the local one or the flag parses to true. The task is marked as
 * needing full permission, and Backup passes that mark on in its started event.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.RemoteProofing;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
	public class QuarorioBackupRestoreRemoteSites : QuarorioBaseBackupRestoreTask
	{
		#region Fields

		/// <summary>
		/// Holds the document built by the latest Backup, which is also the value Backup returns.
		/// </summary>
		private XmlDocument _xmlDocument;

		#endregion

		#region ILocalBackupRestoreTask implementation

		#region Constructors

		public QuarorioBackupRestoreRemoteSites(ICPSystem cpSystem, Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
			: base(cpSystem, removedEntitiesHandler)
		{
			_logItem.TaskName = QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_RemoteSites_task_name;
			// FullPermission is set once here and forwarded by Backup in
			// BackupRestoreJobStartedEventArgs.
			_logItem.FullPermission = true;
		}

		#endregion

		public override XmlDocument Backup()
		{
			OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID, _logItem.FullPermission));
			List<string> auxDataForGui = new List<string>();
			_xmlDocument = new XmlDocument();

			XmlNode remoteSitesXml = _xmlDocument.CreateElement("RemoteSites");
			_xmlDocument.AppendChild(remoteSitesXml);
			// A null array skips every child node, including MachineName, so Restore later finds
			// no MachineName and logs the zero-sites message.
			IGMGRemoteSite[] remoteSites = _cpSystem.SystemPools.RemoteSitePool.GetAllRemoteSites();
			if (remoteSites != null)
			{ //Backup all remote sites 
				//Add machine name
				XmlNode xmlNodeMachineName = _xmlDocument.CreateNode(XmlNodeType.Element, "MachineName", "");
				xmlNodeMachineName.InnerText = Environment.MachineName;
				_xmlDocument.DocumentElement.AppendChild(xmlNodeMachineName);

				//Add machine default restore for external
				XmlNode xmlNodeRestoreForExternals = _xmlDocument.CreateNode(XmlNodeType.Element, "RestoreForExternals", "");
				// Always written as false; a backup restores on another machine only if this text
				// is changed to something bool.TryParse reads as true, such as "True".
				xmlNodeRestoreForExternals.InnerText = "false";
				_xmlDocument.DocumentElement.AppendChild(xmlNodeRestoreForExternals);

				int index = 1;
				foreach (IGMGRemoteSite remoteSite in remoteSites)
				{ //backup all remote sites
					// Each site's XML is parsed into a temporary element so its RemoteSite root
					// can be selected and moved into the document; a site whose XML has another
					// root is left out but is still listed in auxDataForGui.
					XmlNode remoteSiteXml = _xmlDocument.CreateNode(XmlNodeType.Element, "RemoteSiteXml", "");
					remoteSiteXml.InnerXml = remoteSite.GetXml();
					XmlNode remoteSiteNode = remoteSiteXml.SelectSingleNode("RemoteSite");
					if (remoteSiteNode != null)
						_xmlDocument.DocumentElement.AppendChild(remoteSiteNode);

					auxDataForGui.Add(String.Format(QUARORIO.Localized.Resources.Properties.Resources.RemoteSiteNameAndId, remoteSite.Name, remoteSite.ID));
					// With 3 sites, progress reports about 33.3, 66.7 and 100.
					CalculateProgress(0, 100, (double)index / remoteSites.Length * 100);
					index++;
				}
			}

			LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_RemoteSites_Bcp_success_msg);
			_logItem.TaskResult = CheckLogItemFinalResult();

			OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, auxDataForGui));
			return _xmlDocument;
		}

		public override bool Restore(System.Xml.XmlDocument restoreXmlDoc)
		{
			CalculateProgress(0, 100, 0);

			List<string> auxDataForGui = new List<string>();

			// Only a null document makes the result false; a machine name mismatch is logged as a
			// warning, and Restore still returns true.
			bool overalResult = restoreXmlDoc != null;
			if (overalResult)
			{
				//Check machine name
				XmlNode xmlNodeMachineName = restoreXmlDoc.SelectSingleNode("EnvironmentBackup/RemoteSites/MachineName");
				XmlNode xmlNodeRestoreForExternals = restoreXmlDoc.SelectSingleNode("EnvironmentBackup/RemoteSites/RestoreForExternals");
				bool restoreForExternals = false;
				// A missing flag, or text that is not a boolean such as "yes", leaves
				// restoreForExternals false.
				if (xmlNodeRestoreForExternals != null && !string.IsNullOrEmpty(xmlNodeRestoreForExternals.OuterXml))
				{
					bool isValid = bool.TryParse(xmlNodeRestoreForExternals.InnerText, out restoreForExternals);
					restoreForExternals = isValid ? restoreForExternals : false;
				}
				if (xmlNodeMachineName != null)
				{
					// Example: a backup taken on another machine with RestoreForExternals false
					// goes to the warning branch and restores no site.
					if (xmlNodeMachineName.InnerText == Environment.MachineName || restoreForExternals)
					{
						//Restore all remote sites
						XmlNodeList remoteSites = restoreXmlDoc.SelectNodes("EnvironmentBackup/RemoteSites/RemoteSite");
						if (remoteSites != null && remoteSites.Count != 0)
						{
							for (int i = 0; i < remoteSites.Count; i++)
							{
								QUARORIO.CPTypes.RemoteProofing.QUARORIORemoteSite remoteSite = new QUARORIO.CPTypes.RemoteProofing.QUARORIORemoteSite();
								// Each RemoteSite node is read into a new site object, which
								// UpdateRemoteSitePool then stores in the pool.
								remoteSite.SetXml(remoteSites[i].OuterXml);
								_cpSystem.SystemPools.RemoteSitePool.UpdateRemoteSitePool(remoteSite);
								CalculateProgress(0, 100, remoteSites.Count, i);
							}
						}
						else
						{
							LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_RemoteSites_Rst_zeroRemoteSitesFound_msg);
						}
						LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_RemoteSites_Rst_success_msg);
					}
					else
					{
						LogWarning(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_RemoteSites_Rst_machineNameWrong_msg);
					}
				}
				else
				{
					// With no MachineName node the backup holds no site list, because Backup
					// writes MachineName only when the pool returned an array.
					LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_RemoteSites_Rst_zeroRemoteSitesFound_msg);
				}
			}

			_logItem.TaskResult = CheckLogItemFinalResult();

			CalculateProgress(0, 100, 100);
			OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, auxDataForGui));

			return overalResult;
		}

		#endregion
	}
}
