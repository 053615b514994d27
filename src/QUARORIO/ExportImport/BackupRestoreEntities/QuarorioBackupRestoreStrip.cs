/*
 * Backs up and restores user-defined strips as XML. Backup reads each strip's stored description
 * and tags its chart. It adds descreening data for one-bit strips on an internal measurement
 * device, marks each referenced file with archive and acronym-path attributes, and gathers the
 * results under one Strips root. RestoreFolders runs on the backup document first, to rebuild
 * folder paths for folder-style entries. Restore then clears all custom chart data, loads the
 * Strips fragment into the strip pool, and writes each strip to the database on a one-bit or
 * non-one-bit path. Progress uses the first half for the pool update and the second half for the
 * per-strip writes.
 */
#region Namespaces

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Strip;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.ExportImport.CommonDefinitions;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.Interfaces;
using System;
using System.Collections.Generic;
using System.Xml;
using Resources = QUARORIO.Localized.Resources;

#endregion Namespaces

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    public class QuarorioBackupRestoreStrip : QuarorioBaseBackupRestoreTask
    {
        /// <summary>
        /// XPath relative to a single Strip node; GetStripScreenings reads one channel element per
        /// match and looks for a Descreening child in each.
        /// </summary>
        private const string STRIP_PARAMS_PREVIEW_IMAGES_CHANNELS = "Params/Preview/Images/Channels";

        #region Private fields

        /// <summary>
        /// Reset to empty at the start of each Restore, then passed by ref to every
        /// Write1BitStripToDb call, so a value set while writing one strip is what the next one-bit
        /// strip receives.
        /// </summary>
        private string _outputStripImportFolder;
        /// <summary>
        /// Restore passes this same dictionary by ref to every ImportChartData call, for one-bit
        /// and other strips alike; Restore itself never clears it.
        /// </summary>
        private Dictionary<string, string> _stripReplacedPaths = new Dictionary<string, string>();

        #endregion Private fields

        #region Constructors and destructor

        public QuarorioBackupRestoreStrip(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler)
            :base(cpSystem, removedEntitiesHandler)
        {
            // The task name set here is what the start event and the finished log item report.
            _logItem.TaskName = Resources.Properties.Resources.SysBcpRst_Strip_task_name;
        }

        #endregion Constructors and destructor

        #region IBackupRestore implementation
        /// <summary>
        /// Backups the strips
        /// </summary>
        /// <returns></returns>
        public override XmlDocument Backup()
        {
            // Raises the start notification before any strip is read, so listeners see the task
            // even when no user-defined strips exist.
            OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));

            List<String> taskResults = new List<String>();

            XmlDocument xmlStrips = new XmlDocument();
            // Builds the empty root element from the enum name, giving a document such as
            // <Strips/> that each processed strip is appended to.
            xmlStrips.LoadXml(String.Format("<{0}/>", CommonDefinitions.XmlNodes.XmlNodeNames.Strips.ToString()));

            List<GUIControlingElement> allStrips = _cpSystem.SystemPools.StripPool.GetUserDefinedStrips();

            if (allStrips != null && allStrips.Count > 0)
            {
                for (int i = 0; i < allStrips.Count; i++)
                {
                    XmlDocument xmlStrip = new XmlDocument();
                    // The stored description is the strip's full XML; UpdateFilePaths later
                    // expects it to have a Strip root with a Name child.
                    xmlStrip.LoadXml(allStrips[i].description);

                    // A strip whose chart tag cannot be added is logged as a warning and skipped,
                    // so it is left out of the backup and out of taskResults, and no progress is
                    // reported for it.
                    IQuarorioResult addChartTagResult = CommonStripHelpers.AddChartTag(xmlStrip, _cpSystem.ExportImportSystem, allStrips[i].id, allStrips[i].name);

                    if (!addChartTagResult.Category.Equals(QuarorioResultCategory.Success))
                    {
                        LogWarning(addChartTagResult.UserMessage);
                        continue;
                    }

                    //If is an internal measurement device
                    if (CommonStripHelpers.IsInternalMeasurementDevice(xmlStrip, _cpSystem.SystemPools.MeasurementDevicePool))
                    {
                        //Add descreening params so that it can be recovered in case it is a 1bit strip
                        if (StripHelper.IsOneBitStrip(xmlStrip.DocumentElement.OuterXml))
                        {
                            // Only a one-bit strip on an internal measurement device gets
                            // descreening params, because Restore re-imports them only under that
                            // same pair of conditions.
                            CommonStripHelpers.AddDescreeningParams(_cpSystem.PathTranslator, xmlStrip);
                        }                                                
                    }                    
                    

                    #region Update file names with acronyms

                    // Runs after the chart tag and descreening params are added, so any paths
                    // those steps put in the XML get the archived and original-path attributes as
                    // well.
                    UpdateFilePaths(xmlStrip);

                    #endregion Update file names with acronyms

                    XmlNode xmlStrip_node = xmlStrips.CreateNode(System.Xml.XmlNodeType.Element, CommonDefinitions.XmlNodes.XmlNodeNames.Strip.ToString(), "");
                    // Only the inner XML is copied, so the strip's own root element is replaced by
                    // the new Strip element; attributes on the old root are not carried over.
                    xmlStrip_node.InnerXml = xmlStrip.DocumentElement.InnerXml;
                    xmlStrips.DocumentElement.AppendChild(xmlStrip_node);

                    taskResults.Add(string.Format(Resources.Properties.Resources.StripNameAndId, allStrips[i].name, allStrips[i].id));
                    // Reports completion as a percentage of the strips processed: with four
                    // strips, progress is 25 after the first and 100 after the last.
                    CalculateProgress(0.0, 100.0, ((i + 1.0) / allStrips.Count) * 100.0);
                }
            }

            // Success is logged whatever happened in the loop; the warnings and errors logged for
            // skipped strips or missing files are what CheckLogItemFinalResult can weigh next.
            LogSuccess(Resources.Properties.Resources.SysBcpRst_Strip_Bcp_success_msg);
            _logItem.TaskResult = CheckLogItemFinalResult();

            OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, taskResults));

            return xmlStrips;
        }

        /// <summary>
        /// Restore strips' folders
        /// </summary>
        /// <param name="restoreXmlDoc"></param>
        /// <param name="unrestorableFoldersNodeList"></param>
        public override void RestoreFolders(XmlDocument restoreXmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
            // Only the one-bit folder paths are rebuilt here; the strips themselves are written
            // later by Restore.
            Change1BitBasePath(restoreXmlDoc, unrestorableFoldersNodeList);
        }

        /// <summary>
        /// Restores the strips
        /// </summary>
        /// <param name="restoreXmlDoc"></param>
        /// <returns></returns>
        public override bool Restore(XmlDocument restoreXmlDoc)        
        {
            CalculateProgress(0.0, 100.0, 0.0);
            List<String> taskResults = new List<String>();

            // A null document makes the whole restore fail, so the error message is logged instead
            // of a success message.
            bool returnedResult = (restoreXmlDoc != null);
            bool itemsFound = true;
            // Runs before the document is inspected and deletes every chart entry, so a strip
            // restored over an existing one with the same ID does not keep the old chart files.
            this.RemoveCompleteCustomChartData();
            _outputStripImportFolder = string.Empty;
            
            if (returnedResult)
            {
                XmlNode xmlStrips = restoreXmlDoc.SelectSingleNode(string.Format("{0}/{1}", CommonDefinitions.XmlNodes.XmlNodeNames.EnvironmentBackup, CommonDefinitions.XmlNodes.XmlNodeNames.Strips.ToString()));

                // A missing or empty Strips node is not a failure: itemsFound is cleared and the
                // "no items found" success message is logged.
                if (xmlStrips != null && xmlStrips.ChildNodes.Count > 0)
                {
                    string xmlString = string.Empty;
                    // When archived files cannot be restored, returnedResult becomes false and
                    // neither the pool nor the database is touched.
                    returnedResult = RestoreArchivedFiles(xmlStrips.OuterXml, out xmlString);

                    if (returnedResult)
                    {
                        XmlDocument xmlStripsDoc = new XmlDocument();
                        xmlStripsDoc.LoadXml(xmlString);
                        // Attributes are stripped from every node, including the archive and
                        // original-path markers added during backup, before the XML reaches the
                        // strip pool.
                        CommonHelpers.CommonHelpers.RemoveAllAttributes(xmlStripsDoc);

                        #region Restore all strips in the database

                        // The pool is updated with all strips in one call; the per-strip database
                        // writes below run only if this succeeds.
                        returnedResult = _cpSystem.SystemPools.StripPool.SetStrips(xmlStripsDoc.OuterXml);

                        #region Restore all strips to their respective folder

                        if (returnedResult)
                        {
                            CalculateProgress(50.0, 100.0, 0.0);
                            // Selects each Strip element under the Strips root of the restored
                            // document, one node per strip.
                            XmlNodeList xmlNodesList = xmlStripsDoc.SelectNodes(string.Format("{0}/{1}", CommonDefinitions.XmlNodes.XmlNodeNames.Strips, CommonDefinitions.XmlNodes.XmlNodeNames.Strip));

                            for (int i = 0; i < xmlNodesList.Count; i++)
                            {
                                try
                                {
                                    // The strip's content decides the path: one-bit strips are
                                    // rebuilt from parsed parameters, and other strips are written
                                    // directly from their XML node.
                                    if (StripHelper.IsOneBitStrip(xmlNodesList[i].InnerXml))
                                    {
                                        #region 1Bit Strip

                                        // GetRestoreParams returns null when the XML lacks an
                                        // expected node. It logs the exception and does not
                                        // rethrow.
                                        ParamsStrip stripRestoreParams = GetRestoreParams(xmlNodesList[i]);
                                        if (stripRestoreParams == null)
                                        {
                                            returnedResult = false;
                                            // The skipped strip still advances progress, so the
                                            // bar reaches the end of the second half even when
                                            // some strips fail.
                                            CalculateProgress(50.0, 100.0, xmlNodesList.Count, i);
                                            continue;
                                        }

                                        // The strip name is passed separately from the parameter
                                        // object, taken from the Name node that GetRestoreParams
                                        // copied into ImportParams.
                                        CommonStripHelpers.Write1BitStripToDb(stripRestoreParams, ref _outputStripImportFolder, _cpSystem.Interop.HFTools, _cpSystem.PathTranslator, _cpSystem.SystemDB.DBCommon, stripRestoreParams.ImportParams.StripName);

                                        // The one-bit call passes the strip ID; the non-one-bit
                                        // call below has no ID argument.
                                        CommonStripHelpers.ImportChartData(_cpSystem.PathTranslator, xmlNodesList[i].OuterXml, true, ref _stripReplacedPaths, stripRestoreParams.StripID);

                                        // Mirrors the backup condition, so descreening params are
                                        // imported only for strips that could have had them added
                                        // during backup.
                                        if (CommonStripHelpers.IsInternalMeasurementDevice(xmlNodesList[i].OuterXml, _cpSystem.SystemPools.MeasurementDevicePool))
                                        {
                                            CommonStripHelpers.ImportDescreeningParams(_cpSystem.PathTranslator, xmlNodesList[i].OuterXml);
                                        }
                                        #endregion 1Bit Strip
                                    }
                                    else
                                    {
                                        #region Non 1Bit Strip

                                        // Non-one-bit strips need no parameter parsing; the raw
                                        // strip node is handed to the database writer.
                                        CommonStripHelpers.WriteNon1BitStripToDb(_cpSystem.Interop.HFTools, _cpSystem.SystemDB.DBCommon, xmlNodesList[i]);

                                        CommonStripHelpers.ImportChartData(_cpSystem.PathTranslator, xmlNodesList[i].OuterXml, true, ref _stripReplacedPaths);
                                        #endregion Non 1Bit Strip
                                    }                                        
                                }
                                catch (QuarorioExportImportException)
                                {
                                    returnedResult = false;
                                }

                                CalculateProgress(50.0, 100.0, xmlNodesList.Count, i);
                            }
                        }

                        #endregion Restore all strips to their respective folder
                        #endregion Restore all strips in the database
                    }
                }
                else
                {
                    itemsFound = false;
                }
            }

            // A failure from any stage is reported with the single pool-update failure message,
            // whatever stage it came from.
            if (returnedResult)
            {
                if (itemsFound)
                {
                    LogSuccess(Resources.Properties.Resources.SysBcpRst_Strip_Rst_success_msg);
                }
                else
                {
                    LogSuccess(Resources.Properties.Resources.SysBcpRst_Strip_Rst_noItemsFound_msg);
                }
            }
            else
            {
                LogError(Resources.Properties.Resources.SysBcpRst_Strip_Rst_PoolUpdtFail_msg);
            }

            _logItem.TaskResult = CheckLogItemFinalResult();

            // Progress is forced to 100 on every outcome before the finished event, so a failed or
            // empty restore still completes the bar.
            CalculateProgress(0.0, 100.0, 100.0);
            OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, taskResults));

            return returnedResult;
        }

        #endregion IBackupRestore implementation

        #region Private methods

        // If a strip with the same ID is selected to be restored over another strip, the whole old strip info has to be removed
        // unless its contents (files, etc) might remain in one or other state
        // This is basically the reason why we are removing the whole chart for this strip
        private void RemoveCompleteCustomChartData()
        {
            // All failures are logged and swallowed, so Restore carries on even if the chart data
            // could not be loaded or deleted.
            try
            {
                List<Guid> stripList = new List<Guid>();
                ChartDataXML chartDataXML = new ChartDataXML();
                chartDataXML.Load(_cpSystem.PathTranslator);

                foreach (ChartDataXMLEntry entry in chartDataXML.Entries)
                {
                    // Every entry's database ID is collected, so all custom chart data is deleted,
                    // not just the entries for strips in the backup.
                    stripList.Add(entry.DatabaseID);
                }

                chartDataXML.DeleteStrips(stripList, _cpSystem.PathTranslator);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogMessage("RemoveCompleteCustomChartData Error - description follows");
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Update all the file paths of a given Strip xml document
        /// </summary>
        /// <param name="xmlDoc"></param>
        private void UpdateFilePaths(XmlDocument xmlDoc)
        {
            // Throws if the document lacks Strip/Name, because InnerText is read without a null
            // check; the name is used only in the missing-file messages.
            String stripName = xmlDoc.SelectSingleNode("Strip/Name").InnerText;

            #region File Paths

            //Update FilePathName file paths
            XmlNode node = xmlDoc.SelectSingleNode("Strip/FilePathName");
            if (node != null)
            {
                // The acronym form is computed from the original text before any check, so the
                // original-path attribute is added even when the extension test below rejects the
                // path.
                string tempPath = ReplaceBaseDirWithAcronym(node.InnerText);

                string extension = System.IO.Path.GetExtension(node.InnerText);
                // The length test rejects extensions of five or more characters, dot included.
                // That has no effect on the three allowed values, because ".quarorio" would fail
                // it; such a path never reaches the existence check here. Example: ".tif" has
                // length 4 and passes, ".quarorio" has length 9 and does not.
                if (!String.IsNullOrEmpty(extension) && extension.Length < 5)
                {
                    // For these extensions, a missing file is logged as an error but the node is
                    // still marked, with fileExists passed on so the archive attribute records
                    // that the file is absent.
                    if (extension == ".quarorio" || extension == ".tif" || extension == ".pdf")
                    {
                        bool fileExists = System.IO.File.Exists(node.InnerText);

                        if (!fileExists)
                        {
                            LogError(string.Format(Resources.Properties.Resources.SysBcpRstEntity_FileNotFoundWarrning_msg,
                                                   Resources.Properties.Resources.Strip_Caption_Text,
                                                   stripName,
                                                   node.InnerText));
                        }
                        CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, node, fileExists, _cpSystem.PathTranslator);
                    }
                }

                // The original-path attribute holds the acronym form of the path;
                // Restore1BitFolder later reads it back and expands it to a real directory.
                AddOriginalFilePathAttribute(xmlDoc, node, tempPath);
            }

            //Update Page FilePathName file paths
            XmlNodeList filePathNames = xmlDoc.SelectNodes("Strip/Params/Preview/Images/Files/filepathname"); ;
            if (filePathNames != null && filePathNames.Count > 0)
            {
                for (int i = 0; i < filePathNames.Count; i++)
                {
                    if (filePathNames[i] != null)
                    {
                        string tempPath = ReplaceBaseDirWithAcronym(filePathNames[i].InnerText);

                        string extension = System.IO.Path.GetExtension(filePathNames[i].InnerText);
                        // Page entries after the first are always checked and marked; the first is
                        // only when its extension passes the same test as FilePathName, so a
                        // folder path there gets only the original-path attribute.
                        if (i != 0 || (i == 0 && !String.IsNullOrEmpty(extension) && extension.Length < 5 && (extension == ".quarorio" || extension == ".tif" || extension == ".pdf")))
                        {
                            bool fileExists = System.IO.File.Exists(filePathNames[i].InnerText);

                            if (!fileExists)
                            {
                                LogError(string.Format(Resources.Properties.Resources.SysBcpRstEntity_FileNotFoundWarrning_msg,
                                                       Resources.Properties.Resources.Strip_Caption_Text,
                                                       stripName,
                                                       filePathNames[i].InnerText));
                            }

                            CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, filePathNames[i], fileExists, _cpSystem.PathTranslator);
                        }
                        AddOriginalFilePathAttribute(xmlDoc, filePathNames[i], tempPath);
                    }
                }
            }

            // The wildcard matches every file-list group, and unlike the page entries these are
            // checked and marked with no extension filter.
            XmlNodeList filePaths1 = xmlDoc.SelectNodes("Strip/Params/FileList/*/File/filepathname");
            if (filePaths1 != null && filePaths1.Count > 0)
            {
                for (int i = 0; i < filePaths1.Count; i++)
                {
                    if (filePaths1[i] != null)
                    {
                        String temp = ReplaceBaseDirWithAcronym(filePaths1[i].InnerText);

                        bool fileExists = System.IO.File.Exists(filePaths1[i].InnerText);

                        if (!fileExists)
                        {
                            LogError(string.Format(Resources.Properties.Resources.SysBcpRstEntity_FileNotFoundWarrning_msg,
                                                   Resources.Properties.Resources.Strip_Caption_Text,
                                                   stripName,
                                                   filePaths1[i].InnerText));
                        }
                        CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, filePaths1[i], fileExists, _cpSystem.PathTranslator);
                        AddOriginalFilePathAttribute(xmlDoc, filePaths1[i], temp);
                    }
                }
            }

            //Update Chart Template file path
            XmlNode templateNode = xmlDoc.SelectSingleNode("Strip/chart/template");
            if (templateNode != null)
            {
                // Redundant backslashes are removed only from the acronym form stored in the
                // attribute; the existence check still uses the raw text.
                string temp = CommonStripHelpers.RemoveRedundancyBackslash(ReplaceBaseDirWithAcronym(templateNode.InnerText));

                // A template path without an extension is not checked for existence or marked as
                // archived, but still gets its original-path attribute.
                if (!string.IsNullOrEmpty(System.IO.Path.GetExtension(templateNode.InnerText)))
                {
                    bool fileExists = System.IO.File.Exists(templateNode.InnerText);

                    if (!fileExists)
                    {
                        LogError(string.Format(Resources.Properties.Resources.SysBcpRstEntity_FileNotFoundWarrning_msg, Resources.Properties.Resources.Strip_Caption_Text, stripName, templateNode.InnerText));
                    }

                    CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, templateNode, fileExists, _cpSystem.PathTranslator);
                }

                AddOriginalFilePathAttribute(xmlDoc, templateNode, temp);
            }

            //Update Control Definition file path
            XmlNode controlDefinitionNode = xmlDoc.SelectSingleNode("Strip/ProofControlDefinition");
            if (controlDefinitionNode != null && !String.IsNullOrEmpty(controlDefinitionNode.InnerText))
            {
                // Uses the proof-control acronym replacement rather than the base-directory one
                // used for every other path in this method.
                string temp = ReplaceProofControlDirWithAcronym(controlDefinitionNode.InnerText);
                AddOriginalFilePathAttribute(xmlDoc, controlDefinitionNode, temp);

                bool fileExists = (String.IsNullOrEmpty(controlDefinitionNode.InnerText) ? true : System.IO.File.Exists(controlDefinitionNode.InnerText));
                if (!fileExists)
                {
                    LogError(string.Format(Resources.Properties.Resources.SysBcpRstEntity_FileNotFoundWarrning_msg, Resources.Properties.Resources.Strip_Caption_Text, stripName, controlDefinitionNode.InnerText));
                }
                CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, controlDefinitionNode, fileExists, _cpSystem.PathTranslator);
            }

            #endregion File Paths
        }

        /// <summary>
        /// Restore 1Bit folders from a xml document
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="unrestorableFoldersNodeList"></param>
        private void Change1BitBasePath(XmlDocument xmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
            try
            {
                #region Restore FilePathName folder

                // Paths are absolute from the EnvironmentBackup root, matching the full backup
                // document rather than a single strip's XML.
                XmlNodeList filePathNameNodeList = xmlDoc.SelectNodes("EnvironmentBackup/Strips/Strip/FilePathName");
                Restore1BitFolder(filePathNameNodeList, unrestorableFoldersNodeList);

                #endregion Restore FilePathName folder

                #region Restore Pages filepathnames folder

                filePathNameNodeList = xmlDoc.SelectNodes("EnvironmentBackup/Strips/Strip/Params/Preview/Images/Files/filepathname");
                Restore1BitFolder(filePathNameNodeList, unrestorableFoldersNodeList);

                #endregion Restore Pages filepathnames folder

            }
            catch (Exception ex)
            {
                // One exception stops both lists: nodes after the failing one, and the whole page
                // list if the first list failed, are left unchanged.
                global::BasicTools.Logging.Logging.LogMessage("Change1BitBasePath error. Description follows...");
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Restore 1Bit folder from a xml node list
        /// </summary>
        /// <param name="filePathNameNodeList"></param>
        /// <param name="unrestorableFoldersNodeList"></param>
        private void Restore1BitFolder(XmlNodeList filePathNameNodeList, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
            if (filePathNameNodeList != null)
            {
                foreach (XmlNode filePathName_node in filePathNameNodeList)
                {
                    // Only entries with no extension are treated as folders; entries naming a file
                    // are left as they are.
                    if (String.IsNullOrEmpty(System.IO.Path.GetExtension(filePathName_node.InnerText)))
                    {
                        // Expands the acronym stored in the original-path attribute back to a real
                        // path; a node without that attribute throws here, and Change1BitBasePath
                        // catches it.
                        var systemFilePath = new System.IO.FileInfo(CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(filePathName_node.Attributes[CommonDefinitions.XmlNodes.NodeAttributes.OriginalFilePath.ToString()].Value, this._cpSystem.SystemDB.DBCommon));
                        string stripFileName = systemFilePath.Name;
                        System.IO.DirectoryInfo directoryInfo = systemFilePath.Directory;

                        // The node text is rewritten to the full directory path plus the last
                        // segment, joined with a backslash, so the restored XML points at the
                        // expanded location.
                        filePathName_node.InnerText = directoryInfo.FullName + @"\" + stripFileName;

                        if (!CommonHelpers.CommonHelpers.RestoreFolder(directoryInfo))
                        {
                            // A folder that cannot be restored is handed back to the caller
                            // through the list, with the node and a false flag, instead of
                            // stopping the loop.
                            unrestorableFoldersNodeList.Add(new UnrestorablePathNodeItem(filePathName_node, false));
                        }
                    }
                }
            }
        }

        private ParamsStrip GetRestoreParams(XmlNode xmlStripNode)
        {
            ParamsStrip stripRestoreParams = null;

            try
            {
                stripRestoreParams = new ParamsStrip();
                XmlNode xmlParamsNode = xmlStripNode.SelectSingleNode("Params");
                // The whole strip XML is loaded first; the fields set below then override what
                // LoadFromXML produced with values read straight from the strip and its Params
                // child.
                stripRestoreParams.LoadFromXML(xmlStripNode.OuterXml);

                XmlNode node = xmlParamsNode.SelectSingleNode("MeasurementDeviceID");
                // Missing nodes throw on InnerText and malformed GUIDs throw in the Guid
                // constructor; both reach the catch below.
                stripRestoreParams.MeasurementDeviceID = new Guid(node.InnerText);

                node = xmlStripNode.SelectSingleNode("ProofControlDefinition");
                stripRestoreParams.ImportParams.ProofControlDefinition = node.InnerText;

                node = xmlStripNode.SelectSingleNode("ID");
                stripRestoreParams.StripID = new Guid(node.InnerText);

                node = xmlParamsNode.SelectSingleNode("StripUnit");
                // Any unit text other than the exact inch name, including a misspelled or empty
                // value, is treated as millimetres.
                if (node.InnerText == LengthUnit.inch.ToString())
                    stripRestoreParams.StripLengthUnit = LengthUnit.inch;
                else
                    stripRestoreParams.StripLengthUnit = LengthUnit.mm;

                node = xmlParamsNode.SelectSingleNode("StripWidth");
                // XmlConvert parses with invariant formatting, so "210.5" reads the same under any
                // system culture.
                stripRestoreParams.StripWidth = System.Xml.XmlConvert.ToDouble(node.InnerText);

                node = xmlParamsNode.SelectSingleNode("StripHeight");
                stripRestoreParams.StripHeight = System.Xml.XmlConvert.ToDouble(node.InnerText);

                node = xmlParamsNode.SelectSingleNode("StripType");
                // A StripType text that matches none of the four names leaves TheStripType as
                // LoadFromXML set it.
                if (node.InnerText == StripType.Normal.ToString())
                    stripRestoreParams.TheStripType = StripType.Normal;
                else if (node.InnerText == StripType.EQDensity.ToString())
                    stripRestoreParams.TheStripType = StripType.EQDensity;
                else if (node.InnerText == StripType.EQDme.ToString())
                    stripRestoreParams.TheStripType = StripType.EQDme;
                else if (node.InnerText == StripType.SpotAColor.ToString())
                    stripRestoreParams.TheStripType = StripType.SpotAColor;

                stripRestoreParams.UserDefined = true;

                string[] fileNames = StripHelper.GetAllFileNames(xmlStripNode.OuterXml);
                // Explicit file names from the strip XML take precedence; FilePathName is used
                // only when none are found, and a missing FilePathName node then throws.
                if (fileNames.Length > 0)
                {
                    stripRestoreParams.ImportParams.SetStrip(fileNames);
                }
                else
                {
                    //get the stripname, the xml stripname has precedence
                    node = xmlStripNode.SelectSingleNode("FilePathName");
                    stripRestoreParams.ImportParams.SetStrip(node.InnerText);
                }
                node = xmlStripNode.SelectSingleNode("Name");
                stripRestoreParams.ImportParams.StripName = node.InnerText;
                // Screening parse errors from GetStripScreenings also end up in the catch below,
                // so a bad Descreening block makes the whole method return null.
                stripRestoreParams.Screenings = this.GetStripScreenings(xmlStripNode);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogMessage("GetRestoreParams error. Description follows...");
                global::BasicTools.Logging.Logging.LogException(ex);
                stripRestoreParams = null;
            }

            return stripRestoreParams;
        }

        private IList<IStripScreenInfo> GetStripScreenings(XmlNode xmlStripNode)
        {
            // Stays null when no channel has a Descreening child, so callers receive null rather
            // than an empty list.
            IList<IStripScreenInfo> screenInfos = null;
            foreach(XmlNode channelNode in xmlStripNode.SelectNodes(STRIP_PARAMS_PREVIEW_IMAGES_CHANNELS))
            {
                XmlNode descreeningNode = channelNode.SelectSingleNode("Descreening");
                if(descreeningNode != null)
                {
                    if(screenInfos == null)
                    {
                        screenInfos = new List<IStripScreenInfo>();
                    }
                    IStripScreenInfo screenInfo = new ParamsStrip.StripScreenInfo();
                    screenInfo.ScreenFreq = System.Xml.XmlConvert.ToDouble(descreeningNode.SelectSingleNode("ScreenFreq").InnerText);
                    screenInfo.ScreenAngle = System.Xml.XmlConvert.ToDouble(descreeningNode.SelectSingleNode("ScreenAngle").InnerText);
                    // Enum.Parse is case-sensitive by default and throws on unknown names or
                    // missing nodes; the exception is not caught here and reaches
                    // GetRestoreParams.
                    screenInfo.FreqUnit = (BasicTypes.Types.ScreenSizeUnit)Enum.Parse(typeof(BasicTypes.Types.ScreenSizeUnit), descreeningNode.SelectSingleNode("FreqUnit").InnerText);
                    screenInfo.ScreenType = (ScreenState)Enum.Parse(typeof(ScreenState), descreeningNode.SelectSingleNode("ScreenType").InnerText);
                    screenInfo.ModeOfLastSearch = (BasicTypes.Types.SearchMode)Enum.Parse(typeof(BasicTypes.Types.SearchMode), descreeningNode.SelectSingleNode("ModeOfLastSearch").InnerText);
                    // The channel type comes from the channel's own color node; every other field
                    // is read from its Descreening child.
                    screenInfo.ChannelType = (BasicTypes.Types.ChannelType)Enum.Parse(typeof(BasicTypes.Types.ChannelType), channelNode.SelectSingleNode("color").InnerText);
                    screenInfo.ChannelName = descreeningNode.SelectSingleNode("ChannelName").InnerText;
                    screenInfos.Add(screenInfo);
                }                
            }
            return screenInfos;
        }

        #endregion Private methods
    }
}
