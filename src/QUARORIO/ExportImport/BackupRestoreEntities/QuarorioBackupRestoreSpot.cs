/*
 * Saves spot colour sets with their referenced files and the activation state of QUARORIO details,
 * and restores them. Backup passes each colour through CheckBuckedUpSpotColorSet and GetXML,
 * annotates file paths with UpdateFilePaths, and records a SpotColorDetailNotDeactivated entry for
 * each active QUARORIO detail. Restore first deactivates every active detail, then lets
 * CheckDb3Files rename input files that clash with local ones. It then rebuilds each SpotColor,
 * checks it and stores it in the pool. Last, it sets the details listed in the backup to
 * Activated. The reactivation has to run after the blanket deactivation, or it would be undone.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.IO;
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
	/// <summary>
	/// Backup and restore task for spot colour sets. Only non-QUARORIO details are serialized with
	/// their file references. For QUARORIO details, only their ID and a non-deactivated status are
	/// recorded, so they can be reactivated on restore.
	/// </summary>
	public class QuarorioBackupRestoreSpot : QuarorioBaseBackupRestoreTask
	{
		#region ILocalBackupRestoreTask implementation

		#region Constructors

		public QuarorioBackupRestoreSpot(ICPSystem cpSystem, Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
			: base(cpSystem, removedEntitiesHandler)
		{
			_logItem.TaskName = QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Spot_task_name;
		}

		#endregion

		public override XmlDocument Backup()
		{
			OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));
			List<string> auxDataForGui = new List<string>();
			XmlDocument doc = new XmlDocument();
			// Only the root name is formatted in, which gives an empty SpotColors element.
			doc.LoadXml(String.Format("<{0}/>", "SpotColors"));

			// Guid.Empty is passed to GetSpotColors, the same call
			// ResetAllQuarorioActivationStatuses uses to reach every spot colour.
			SpotColor[] spotColors = _cpSystem.SystemPools.SpotColorPool.GetSpotColors(Guid.Empty);
			if (spotColors != null)
			{
				for (int index = 0; index < spotColors.Length; index++)
				{
					// GetXML returns an empty string when a colour has no non-QUARORIO detail or
					// its serialization fails. That colour then gets no SpotColor node, but its
					// QUARORIO details below are still recorded.
					string spotColorXmlString = CheckBuckedUpSpotColorSet(GetXML(spotColors[index]));
					if (!String.IsNullOrEmpty(spotColorXmlString))
					{
						XmlDocument spotColorDoc = new XmlDocument();
						spotColorDoc.LoadXml(spotColorXmlString);
						// Paths are annotated on this separate copy, so the SpotColor node built
						// next carries the OriginalFilePath and archived attributes.
						UpdateFilePaths(spotColorDoc);
						XmlNode xmlNode = doc.CreateNode(XmlNodeType.Element, "SpotColor", "");
						// Only the inner XML is copied, so the new SpotColor element takes the
						// place of the serialized root element.
						xmlNode.InnerXml = spotColorDoc.DocumentElement.InnerXml;
						doc.DocumentElement.AppendChild(xmlNode);
						auxDataForGui.Add(String.Format(QUARORIO.Localized.Resources.Properties.Resources.SpotColorNameAndId, spotColors[index].Name, spotColors[index].ID));
					}

					foreach (SpotColorDetail spotColorDetail in spotColors[index].GetDetails())
					{
						// GetXML leaves QUARORIO details out of the SpotColor node, so this ID and
						// status pair is all the backup keeps of them.
						if (spotColorDetail.IsQUARORIO && spotColorDetail.ActivationStatus != ActivationStatus.Deactivated)
						{
							XmlNode spotColorDetailNotDeactivated = doc.CreateElement("SpotColorDetailNotDeactivated");
							XmlNode idNode = doc.CreateElement("ID");
							XmlNode activationStatusNode = doc.CreateElement("ActivationStatus");
							XmlNode idTextNode = doc.CreateTextNode(spotColorDetail.ID.ToString());
							// The status is stored by its enum name, but Restore reads only the
							// ID.
							XmlNode activationStatusTextNode = doc.CreateTextNode(spotColorDetail.ActivationStatus.ToString());
							idNode.AppendChild(idTextNode);
							activationStatusNode.AppendChild(activationStatusTextNode);
							spotColorDetailNotDeactivated.AppendChild(idNode);
							spotColorDetailNotDeactivated.AppendChild(activationStatusNode);
							doc.DocumentElement.AppendChild(spotColorDetailNotDeactivated);
						}
					}
					// Using index + 1 makes the last colour report 100.
					CalculateProgress(0, 100, (double)(index + 1) / spotColors.Length * 100);
				}
			}

			LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Spot_Bcp_success_msg);
			_logItem.TaskResult = CheckLogItemFinalResult();
			OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, auxDataForGui));

			return doc;
		}

		public override bool Restore(System.Xml.XmlDocument restoreXmlDoc)
		{
			CalculateProgress(0, 100, 0);

			List<string> auxDataForGui = new List<string>();
			bool overalResult = restoreXmlDoc != null;
			if (overalResult)
			{
				// Every detail that is not already Deactivated is deactivated before anything is
				// restored; the list handled at the end turns the recorded QUARORIO details back
				// on.
				ResetAllQuarorioActivationStatuses();
				// Runs before the SpotColor loop so that the renamed input paths it writes into
				// restoreXmlDoc are what RestoreArchivedFiles and SetXML read.
				CheckDb3Files(restoreXmlDoc);
				XmlNodeList colors = restoreXmlDoc.SelectNodes("EnvironmentBackup/SpotColors/SpotColor");
				if (colors != null && colors.Count != 0)//we have spot colors to restore
				{
					for (int index = 0; index < colors.Count; index++)
					{
						string outerXml;
						// A failed file restore makes the whole result false, but the colour is
						// still restored if XML came back.
						if (!RestoreArchivedFiles(colors[index].OuterXml, out outerXml))
						{
							overalResult = false;
						}

						if (!string.IsNullOrEmpty(outerXml))
						{
							SpotColor spotColor = new SpotColor();
							spotColor.SetXML(outerXml, _cpSystem.SystemPools.CaliContainers);

							// Nested results are logged as warnings even when the result is not an
							// error; an error result skips this colour without making the restore
							// fail.
							QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result = _removedEntitiesHandler.CheckAndUpdateSpotSet(_cpSystem.SystemPools.CaliContainers, spotColor);
							foreach (QUARORIO.Interfaces.QuarorioResult.IQuarorioResult nestedResult in result.NestedResults)
							{
								_logItem.LogMessages.Add(new BackupRestoreTaskLogMessage(new QuarorioResult(QuarorioResultCategory.Warning, QuarorioResultType.SpotsCopy), nestedResult.UserMessage));
							}
							if (!result.IsError)
							{
								CheckSpotColorSet(spotColor);
								// The set check and the default container fix both run before the
								// pool update, so the stored colour has a selected set its file
								// reports and a default container from its own list.
								FixSpotColorDetailsDefaultCaliContainers(spotColor);

								XmlDocument tempDoc = new XmlDocument();
								// The restored XML is parsed again because each detail's gradation
								// data is read from its Detail node.
								tempDoc.LoadXml(outerXml);

								foreach (SpotColorDetail spotColorDetail in spotColor.GetDetails())
								{
									if (spotColorDetail.SpotSetType == SpotDbType.QuarorioScSaveSetData)
									{
										// The XPath accepts the ID as Guid.ToString writes it, in
										// lower case, or in upper case, so a detail saved with an
										// upper-case ID still matches.
										CommonHelpers.CommonSpotSetHelpers.UpdateGradations(spotColorDetail, _cpSystem.SpotSetTool, _cpSystem.SystemPools.SpotDb3Connector, tempDoc.SelectSingleNode(String.Format("SpotColor/Details/Detail[ID='{0}' or ID = '{1}']", spotColorDetail.ID, spotColorDetail.ID.ToString().ToUpper())));
									}
								}

								if (!_cpSystem.SystemPools.SpotColorPool.UpdateSpotColorPool(spotColor))
								{
									LogError(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Spot_Rst_failed_msg);
									overalResult = false;
								}
								else
								{
									// The colour name is appended directly to the localized
									// message, with no separator added.
									LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Spot_Rst_success_msg + spotColor.Name);
								}
							}
						}
						CalculateProgress(0, 100, colors.Count, index);
					}
				}
				else
				{
					LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Spot_Rst_noItemsFound_msg);
				}

				//QUARORIO spot color details that were not deactivated at backup time were deactivated above, reactivate them
				XmlNodeList spotColorDetailNotDeactivatedList = restoreXmlDoc.SelectNodes("EnvironmentBackup/SpotColors/SpotColorDetailNotDeactivated");
				if (spotColorDetailNotDeactivatedList != null && spotColorDetailNotDeactivatedList.Count != 0)
				{
					// Each entry has its own try block: a malformed ID makes the Guid constructor
					// throw, the exception is logged, and the loop moves on to the next entry.
					for (int i = 0; i < spotColorDetailNotDeactivatedList.Count; i++)
					{
						try
						{
							XmlNode idNode = spotColorDetailNotDeactivatedList[i].SelectSingleNode("ID");
							XmlNode activationStatusNode = spotColorDetailNotDeactivatedList[i].SelectSingleNode("ActivationStatus");
							if (idNode != null && activationStatusNode != null)//If the node was identified incorrectly, skip this iteration
							{
								// Only the ID is used; the stored ActivationStatus text is not
								// read, so each detail found is set to Activated.
								Guid id = new Guid(idNode.InnerText);
								SpotColorDetail spotColorDetail = _cpSystem.SystemPools.SpotColorPool.GetDetail(id);
								// IDs no longer present in the pool are skipped without a log
								// entry.
								if (spotColorDetail != null)
								{
									spotColorDetail.ActivationStatus = ActivationStatus.Activated;
									_cpSystem.SystemPools.SpotColorPool.UpdateSpotColorDetail(spotColorDetail, true);
								}
							}
							else
							{
								global::BasicTools.Logging.Logging.LogMessage("Invalid SpotColorDetailNotDeactivated XML node.");
							}
						}
						catch (Exception e)
						{
							global::BasicTools.Logging.Logging.LogException(e);
						}
					}
				}
			}

			_logItem.TaskResult = CheckLogItemFinalResult();

			CalculateProgress(0, 100, 100);
			OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, auxDataForGui));

			return overalResult;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Round-trips the serialized XML through a new SpotColor so that CheckSpotColorSet can
		/// switch selected sets missing from their input files, then serializes again with GetXML;
		/// any warning it logs goes into the backup log. Empty input is returned unchanged.
		/// </summary>
		private string CheckBuckedUpSpotColorSet(string spotColorXml)
		{
			string result = spotColorXml;
			if (!String.IsNullOrEmpty(result))
			{
				SpotColor spotColor = new SpotColor();
				spotColor.SetXML(spotColorXml, _cpSystem.SystemPools.CaliContainers);
				CheckSpotColorSet(spotColor);
				result = GetXML(spotColor);
			}

			return result;
		}

		/// <summary>
		/// Builds the colour's XML with only non-QUARORIO details, each carrying its calibration
		/// container IDs and gradation files. Any serialization or lookup failure returns an empty
		/// string, which means the colour is skipped.
		/// </summary>
		private string GetXML(SpotColor spotColor)
		{
			XmlDocument doc = new XmlDocument();
			SpotColorDetail[] details = spotColor.GetDetails();
			List<SpotColorDetail> detailsToKeep = new List<SpotColorDetail>();
			for (int i = 0; i < details.Length; i++)
			{
				if (!details[i].IsQUARORIO)
				{
					detailsToKeep.Add(details[i]);
				}
			}
			// When every detail is QUARORIO, doc stays empty and its OuterXml is an empty string,
			// which callers treat as no colour.
			if (detailsToKeep.Count > 0)
			{
				// at least one detail is a non QUARORIO spot
				String spotColorXml = QUARORIOXmlSerializableAttribute.GetXML(spotColor);
				if (String.IsNullOrEmpty(spotColorXml))
				{
					return String.Empty;
				}
				doc.LoadXml(spotColorXml);

				// The serialized root may either contain a SpotColor element or be one; any other
				// shape aborts the colour.
				XmlNode spotColorNode = XmlTool.GetXmlNode(doc.DocumentElement, "SpotColor");
				if (spotColorNode == null)
				{
					if (doc.DocumentElement.Name == "SpotColor")
					{
						spotColorNode = doc.DocumentElement;
					}
					else
					{
						return String.Empty;
					}
				}

				// Kept details go into an existing Details node, or into one created under
				// SpotColor.
				XmlNode detailsNode = XmlTool.GetXmlNode(spotColorNode, "Details");
				if (detailsNode == null)
				{
					detailsNode = XmlTool.CreateXmlNode(spotColorNode, "Details");
				}

				for (int i = 0; i < detailsToKeep.Count; i++)
				{
					String detailXml = QUARORIOXmlSerializableAttribute.GetXML(detailsToKeep[i]);
					if (String.IsNullOrEmpty(detailXml))
					{
						return String.Empty;
					}

					XmlDocument auxDoc = new XmlDocument();
					auxDoc.LoadXml(detailXml);
					if (auxDoc.DocumentElement == null)
					{
						return String.Empty;
					}

					// The detail element is found with the path "Details|Detail" through XmlTool;
					// if it is missing, the whole colour is aborted.
					XmlNode d = XmlTool.GetXmlNode(auxDoc.DocumentElement, "Details|Detail");
					if (d == null)
					{
						return String.Empty;
					}

					// Container IDs and gradation paths are written as child nodes of the detail;
					// UpdateFilePaths later reads GradationFiles/GradationFile from them.
					XmlNode ccIdsNode = XmlTool.CreateXmlNode(d, "CaliContainerIDs");
					for (int j = 0; j < detailsToKeep[i].CaliContainerIDs.Count; j++)
					{
						XmlTool.WriteXmlNodeAlways(ccIdsNode, "CaliContainerID", detailsToKeep[i].CaliContainerIDs[j].ToString());
					}

					var colorItems = _cpSystem.SpotSetTool.GetColorItemsForSpotSetDetail(detailsToKeep[i]);
					var gradationFilesNode = XmlTool.CreateXmlNode(d, "GradationFiles");
					foreach (var item in colorItems)
					{
						// Colour items without a gradation add nothing, so GradationFiles can be
						// left empty.
						if (!String.IsNullOrEmpty(item.Gradation))
						{
							XmlTool.WriteXmlNodeAlways(gradationFilesNode, "GradationFile", item.Gradation);
						}
					}

					// The detail node from auxDoc is handed to XmlTool.AppendXmlNode to be placed
					// under doc's Details node.
					XmlTool.AppendXmlNode(detailsNode, d);
				}
			}
			return doc.OuterXml;
		}

		private void CheckDb3Files(XmlDocument restoreXmlDoc)
		{
			// Only file-based details are checked; the two spot set types excluded in the filter
			// are the ones UpdateFilePaths marks as folders, with no OriginalFilePath attribute.
			XmlNodeList inputPathList = restoreXmlDoc.SelectNodes("EnvironmentBackup/SpotColors/SpotColor/Details/Detail[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/InputPath");
			if (inputPathList != null && inputPathList.Count > 0)
			{
				for (int index = 0; index < inputPathList.Count; index++)
				{
					XmlAttribute originalPathAttribute = inputPathList[index].Attributes["OriginalFilePath"];
					if (originalPathAttribute != null)
					{
						// The acronym in the stored path is turned back into the local base
						// directory, so the file already on this machine can be compared.
						string originalPath = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(originalPathAttribute.Value, _cpSystem.SystemDB.DBCommon);
						// When no local file exists at the original path there is no clash, and
						// the restored file keeps its name.
						if (File.Exists(originalPath))
						{//if exists then check it 
							String restorePath = inputPathList[index].InnerText;

							List<String> originalPathSets = _cpSystem.SystemPools.SpotDb3Connector.GetExistingSets(originalPath);
							List<String> restorePathSets = _cpSystem.SystemPools.SpotDb3Connector.GetExistingSets(restorePath);
							// allSetsExist becomes true only when both files list the same number
							// of sets and every original set appears in the restored file; when
							// both list zero sets the loop never runs, allSetsExist stays false,
							// and the file is renamed.
							bool allSetsExist = false;
							if (originalPathSets.Count == restorePathSets.Count)
							{
								for (int i = 0; i < originalPathSets.Count; i++)
								{
									if (!restorePathSets.Contains(originalPathSets[i]))
									{
										allSetsExist = false;
										break;
									}
									allSetsExist = true;
								}
							}
							if (!allSetsExist)
							{
								string extension = Path.GetExtension(restorePath);
								// For a restore path dir/Spots.ext this gives dir/spots plus
								// RestoredName plus .ext, with the base name lower-cased.
								string correctPath = Path.Combine(Path.GetDirectoryName(restorePath), Path.GetFileNameWithoutExtension(restorePath).ToLower() + QuarorioExportImportResource.RestoredName + extension);
								// The original path keeps its directory and acronym but takes the
								// new file name.
								string originalSetPath = originalPathAttribute.Value.Replace(Path.GetFileName(restorePath), Path.GetFileName(correctPath));
								QuarorioExportImportHelper.MoveFile(restorePath, correctPath);
								// Every InputPath whose trimmed text equals the old restore path
								// is rewritten, so details that share one file all follow the
								// move.
								for (int i = 0; i < inputPathList.Count; i++)
								{
									if (inputPathList[i].InnerText.Trim().Equals(restorePath))
									{
										inputPathList[i].InnerText = correctPath;
										inputPathList[i].Attributes["OriginalFilePath"].Value = originalSetPath;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For each detail whose input file reports sets, the selected set is compared with those
		/// sets after trimming; with no match a warning is logged and the first reported set is
		/// selected. Example: "A " with sets B and A is kept, while with B and C it becomes B.
		/// </summary>
		private void CheckSpotColorSet(SpotColor spotColor)
		{
			SpotColorDetail[] details = spotColor.GetDetails();
			for (int index = 0; index < details.Length; index++)
			{
				List<String> sets = _cpSystem.SystemPools.SpotDb3Connector.GetExistingSets(details[index].InputPath);
				List<String> trimmedSets = new List<String>();

				foreach (string set in sets)
				{
					trimmedSets.Add(set.Trim());
				}

				if (sets != null && trimmedSets.Count > 0 && !trimmedSets.Contains(details[index].SelectedSpotColor.Trim()))
				{
					LogWarning(String.Format(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_NotExistSpotColorSet, new object[] { details[index].SelectedSpotColor, details[index].InputPath, spotColor.Name, sets[0] }));
					// sets[0] is the set name exactly as the connector returned it, untrimmed.
					details[index].SelectedSpotColor = sets[0];
				}
			}
		}

		/// <summary>
		/// A default container that is not among the detail's container IDs is replaced by the
		/// first ID; a detail with no container IDs keeps its default.
		/// </summary>
		private void FixSpotColorDetailsDefaultCaliContainers(SpotColor spotColor)
		{
			SpotColorDetail[] details = spotColor.GetDetails();
			foreach (SpotColorDetail detail in details)
			{
				if (detail.CaliContainerIDs.Count > 0 && !detail.CaliContainerIDs.Contains(detail.DefaultCaliContainerID))
				{
					detail.DefaultCaliContainerID = detail.CaliContainerIDs[0];
				}
			}
		}

		/// <summary>
		/// Marks each detail's InputPath and gradation files for archiving. Folder-type inputs get
		/// an IsFolder attribute. File paths get their acronym form in OriginalFilePath and an
		/// archived flag, which is false when the file is missing; that case is also logged as an
		/// error naming the colour.
		/// </summary>
		private void UpdateFilePaths(XmlDocument xmlDoc)
		{
			XmlNodeList detailNodes = xmlDoc.SelectNodes("SpotColor/Details/Detail");
			string targetName = xmlDoc.SelectSingleNode("SpotColor/Name").InnerText;
			for (int index = 0; index < detailNodes.Count; index++)
			{
				XmlNode inputPath = detailNodes[index].SelectSingleNode("InputPath");
				XmlNode spotSetType = detailNodes[index].SelectSingleNode("SpotSetType");
				XmlNodeList gradationFiles = detailNodes[index].SelectNodes("GradationFiles/GradationFile");
				bool folder = false;
				if (spotSetType != null)
				{
					if (spotSetType.InnerText == "EskoSmartColour" || spotSetType.InnerText == "SunColor")
					{
						folder = true;
					}
				}
				if (inputPath != null)
				{
					// The acronym form is computed for every detail, but only file-based inputs
					// store it.
					string acronymPath = ReplaceBaseDirWithAcronym(inputPath.InnerText);
					{//add details
						if (folder)
						{
							CommonHelpers.CommonHelpers.AddIsFolderAttribute(xmlDoc, inputPath, folder);
						}
						else
						{
							bool archived = true;
							AddOriginalFilePathAttribute(xmlDoc, inputPath, acronymPath);
							if (!File.Exists(inputPath.InnerText))
							{
								LogError(String.Format(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO.Localized.Resources.Properties.Resources.SpotColor, targetName, inputPath.InnerText));
								archived = false;
							}
							CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, inputPath, archived, _cpSystem.PathTranslator);
						}
					}
				}
				if (gradationFiles != null && gradationFiles.Count > 0)
				{
					foreach (XmlNode gradationFile in gradationFiles)
					{
						string acronym = ReplaceBaseDirWithAcronym(gradationFile.InnerText);
						AddOriginalFilePathAttribute(xmlDoc, gradationFile, acronym);
						bool archived = true;
						if (!File.Exists(gradationFile.InnerText))
						{
							LogError(String.Format(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRstEntity_FileNotFoundWarrning_msg, QUARORIO.Localized.Resources.Properties.Resources.Gradation, targetName, gradationFile.InnerText));
							archived = false;
						}
						CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, gradationFile, archived, _cpSystem.PathTranslator);
					}
				}
			}
		}

		/// <summary>
		/// Collects and persists every detail that is not already deactivated, QUARORIO or not.
		/// </summary>
		private void ResetAllQuarorioActivationStatuses()
		{
			SpotColor[] spotColors = _cpSystem.SystemPools.SpotColorPool.GetSpotColors(Guid.Empty);
			if (spotColors != null && spotColors.Length != 0)
			{
				List<SpotColorDetail> spotColorDetails = new List<SpotColorDetail>();

				foreach (var spotColor in spotColors)
				{
					foreach (var spotColorDetail in spotColor.GetDetails())
					{
						// Details that are already Deactivated are left out, so they are not
						// written to the pool again.
						if (spotColorDetail.ActivationStatus != ActivationStatus.Deactivated)
						{
							spotColorDetail.ActivationStatus = ActivationStatus.Deactivated;
							spotColorDetails.Add(spotColorDetail);
						}
					}
				}

				if (spotColorDetails.Count > 0)
				{
					foreach (var spotColorDetail in spotColorDetails)
					{
						_cpSystem.SystemPools.SpotColorPool.UpdateSpotColorDetail(spotColorDetail, true);
					}
				}
			}
		}

		#endregion
	}
}
