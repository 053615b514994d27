/*
 * Moves strip definitions between exported XML, the strip tool interop and the database during
 * export and import. On import, non-1-bit strips get their preview XML passed to the interop
 * tools. 1-bit strips are rebuilt from their sorted image files, written through the interop
 * tools, and then cached in the database. On export, chart data and descreening entries are copied
 * into the strip XML; on import, they are merged back into the chart data store and the strips
 * descreening file. Paths are resolved through the path translator or the suite's app-data and
 * installation paths, so relative and absolute forms are converted back and forth along the way.
 */
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Localized.Resources;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Util.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text;
using BasicTools.FileHash;

namespace QUARORIO.ExportImport.CommonHelpers
{
    /// <summary>
    /// Stateless helpers: every method works only on its arguments and on files reached through the
    /// path translator or app paths, so calls may come in any order.
    /// </summary>
    public static class CommonStripHelpers
    {
        /// <summary>
        /// Suffix appended to a single-file 1-bit strip's output path when it lacks it, before the
        /// path is cached in the database.
        /// </summary>
        private const string QUARORIO_FILE_EXTENSION = ".quarorio";

        /// <summary>
        /// Imports a non-1-bit strip by handing its Preview node to the interop tools under the
        /// strip's ID; every failure is reported as a non-mandatory import error.
        /// </summary>
        public static void WriteNon1BitStripToDb(IInteropHFTools hfTools, IDbCommon dbCommon, XmlNode stripNode)
        {
            // Null arguments are rejected up front with the same non-mandatory error the later
            // steps raise, so callers see one error kind.
            if (hfTools == null || dbCommon == null || stripNode == null)
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportFailed_NonMandatory, QuarorioExportImportResource.QuarorioExportImportStrip_ErrorOccurred);
            }

            // The node may be a wrapper holding a Strip element or the Strip element itself, so
            // the wrapped path is tried first and the bare path second.
            XmlNode iDNode = stripNode.SelectSingleNode("Strip/ID");

            if (iDNode == null)
            {
                iDNode = stripNode.SelectSingleNode("ID");
                if (iDNode == null)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportFailed_NonMandatory, QuarorioExportImportResource.QuarorioExportImportStrip_ErrorOccurred);
                }
            }

            // Text that is not a GUID throws a FormatException here, outside the error wrapping
            // used elsewhere in this method.
            Guid stripID = new Guid(iDNode.InnerText);

            // Same two-step lookup as for the ID: wrapped form first, then relative to the Strip
            // element itself.
            XmlNode previewNode = stripNode.SelectSingleNode("Strip/Params/Preview");

            if (previewNode == null)
            {
                previewNode = stripNode.SelectSingleNode("Params/Preview");
                if (previewNode == null)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportFailed_NonMandatory, QuarorioExportImportResource.QuarorioExportImportStrip_ErrorOccurred);
                }
            }

            try
            {
                // The whole Preview element, tag included, is passed as the preview definition.
                hfTools.StripPreview(stripID, previewNode.OuterXml);
            }
            catch
            {
                // Any interop failure is replaced by the generic strip error; the original
                // exception is not logged or kept.
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportFailed_NonMandatory, QuarorioExportImportResource.QuarorioExportImportStrip_ErrorOccurred);
            }
        }

        /// <summary>
        /// Reads the strip's measurement device ID and asks the pool whether that device is
        /// internal.
        /// </summary>
        public static bool IsInternalMeasurementDevice(XmlDocument stripXmlDocument, IMeasurementDevicePool measurementDevicePool)
        {
            XmlNode measurementDeviceIdNode = stripXmlDocument.SelectSingleNode("Strip/Params/MeasurementDeviceID");

            Guid stripMeasurementDeviceId = new Guid(measurementDeviceIdNode.InnerText);

            return measurementDevicePool.IsInternalMeasurementDevice(stripMeasurementDeviceId);
        }

        /// <summary>
        /// String overload: parses the strip XML into a new document and delegates, so malformed
        /// XML surfaces as an XmlException from LoadXml.
        /// </summary>
        public static bool IsInternalMeasurementDevice(string stripXml, IMeasurementDevicePool measurementPool)
        {
            XmlDocument stripXmlDocument = new XmlDocument();

            stripXmlDocument.LoadXml(stripXml);

            return IsInternalMeasurementDevice(stripXmlDocument, measurementPool);
        }

        /// <summary>
        /// Adds the chart data entry to the strip XML on export, but only for
        /// internal-measurement-device strips; other strips return success untouched.
        /// </summary>
        public static IQuarorioResult AddChartTag(XmlDocument stripXmlDocument, IExportImportSystem eiSystem, Guid stripID, string stripName)
        {
            if (IsInternalMeasurementDevice(stripXmlDocument, eiSystem.WorkflowPools.MeasurementDevicePool))
            {
                // The ID from the XML drives the chart lookup, while the stripID parameter only
                // decides whether the strip is user defined.
                XmlNode iDNode = stripXmlDocument.SelectSingleNode("Strip/ID");

                Guid stripId = new Guid(iDNode.InnerText);

                QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry chartData = null;

                // The two branches read chart data from different stores: user-defined strips from
                // the chart data XML file, others from the charts repository.
                if (IsUserDefined(eiSystem.WorkflowPools.StripPool, stripID))
                {
                    // if the strip is UserDefined it will be saved in ChartData XML
                    try
                    {
                        CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXML chartDataXML = new CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXML();
                        chartDataXML.Load(eiSystem.PathTranslator);

                        chartData = chartDataXML.GetByDatabaseId(stripId);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);

                        // A failure to load or read the chart data XML turns into a warning naming
                        // the strip, so export can go on without the chart.
                        return QuarorioResultFactory.GetCustomWarning(string.Format(QuarorioExportImportResource.QuarorioExportImport_ExportOrBackupStrip_CustomStripFailed, stripName));
                    }
                }
                else
                {
                    // else it will be saved in DB
                    bool isWrapped;
                    chartData = eiSystem.ChartsRepository.GetByDatabaseId(stripId, out isWrapped);
                }
                // A strip with no chart entry in either store also yields the warning, and nothing
                // is added to the XML.
                if (chartData == null)
                {
                    return QuarorioResultFactory.GetCustomWarning(string.Format(QuarorioExportImportResource.QuarorioExportImport_ExportOrBackupStrip_CustomStripFailed, stripName));
                }

                // Relative templates are made absolute so the exported entry points to a real
                // file; for example, with install path C:\Q, "Templates\a.xml" becomes
                // "C:\Q\Templates\a.xml". Templates already under the install path are left as
                // they are.
                if (!chartData.Template.StartsWith(eiSystem.SystemDB.GetInstalationPath(), StringComparison.OrdinalIgnoreCase))
                {
                    chartData.Template = eiSystem.SystemDB.GetInstalationPath() + "\\" + chartData.Template;
                }

                // The entry is written into the strip XML's root element, where an import later
                // reads it back.
                CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry.Add2XMLElement(stripXmlDocument.DocumentElement, chartData);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Convenience overload with no job context (Guid.Empty) and with keepTheName false.
        /// </summary>
        public static void Write1BitStripToDb(
            ParamsStrip stripParams,
            ref string outputStripImportFolder,
            IInteropHFTools hfTools,
            IPathTranslate pathTranslator,
            IDbCommon dbCommon,
            string stripName)
        {
            Write1BitStripToDb(stripParams, ref outputStripImportFolder, hfTools, pathTranslator, dbCommon, stripName, Guid.Empty, false);
        }

        /// <summary>
        /// Rebuilds a 1-bit strip from its image files through the interop tools, then caches the
        /// strip definition in the database. outputStripImportFolder is in/out: when empty, it is
        /// filled with the source file's folder and handed back to the caller.
        /// </summary>
        public static void Write1BitStripToDb(
            ParamsStrip stripParams,
            ref string outputStripImportFolder,
            IInteropHFTools hfTools,
            IPathTranslate pathTranslator,
            IDbCommon dbCommon,
            string stripName,
            Guid jobContextID,
            bool keepTheName = false)
        {
            // Strip file name derived from the source path, kept as is or changed depending on
            // keepTheName.
            string stripFileName = StripDefinitions.GetStripName(stripParams.ImportParams.FilePathName, keepTheName);

            if (string.IsNullOrEmpty(outputStripImportFolder))
            {
                // Default output folder is the directory that holds the imported file, e.g.
                // "D:\in\strip1.x" gives "D:\in".
                outputStripImportFolder = Directory.GetParent(stripParams.ImportParams.FilePathName).FullName;
            }

            stripParams.ImportParams.OutputFilePathName = Path.Combine(outputStripImportFolder, stripFileName);

            // sort the files to be like in the Proof Control Panel
            List<string> filePaths = stripParams.ImportParams.AllFilePathNames.ToList();

            // The sorted order is written back into the import params, so every later use of
            // AllFilePathNames sees it.
            filePaths.Sort(new QUARORIO.CP.Strip.StripFileNamesComparer());

            // set again the sorted file paths
            stripParams.ImportParams.SetStrip(filePaths.ToArray());

            // If bin is empty then we consider all files to be in Portrait.
            string[] orientatedPortaitStripNames = StripDefinitions.GetOrientatedOneBitStrip(stripParams.ImportParams.AllFilePathNames, "0");
            // Landscape files are the ones tagged "90", after portrait files tagged "0" are
            // picked. Only the portrait list falls back to all files when empty.
            string[] orientatedLandscapeStripNames = StripDefinitions.GetOrientatedOneBitStrip(stripParams.ImportParams.AllFilePathNames, "90");
            if (orientatedPortaitStripNames == null || orientatedPortaitStripNames.Length == 0)
            {
                orientatedPortaitStripNames = stripParams.ImportParams.AllFilePathNames;
            }

            // Only file names are kept and re-rooted in the output folder, e.g. "D:\bin\s1.tif"
            // with folder "E:\imp" becomes "E:\imp\s1.tif".
            orientatedPortaitStripNames = ReplaceFilePathsFromBinToImportedFiles(orientatedPortaitStripNames, outputStripImportFolder);
            orientatedLandscapeStripNames = ReplaceFilePathsFromBinToImportedFiles(orientatedLandscapeStripNames, outputStripImportFolder);
          
            // write strip
            string stripXml = StripDefinitions.GetMakeStripXML(
                stripParams.StripID.ToString(),
                stripFileName,
                stripParams.ImportParams.ProofControlDefinition,
                orientatedPortaitStripNames,
                orientatedLandscapeStripNames,
                StripDefinitions.GetStripPath(),
                stripParams.TheStripType.ToString(),
                stripParams.MeasurementDeviceID.ToString(),
                Boolean.TrueString,
                String.Empty,
                Resources.DotProof,
                stripParams.Screenings);

            // Initialised before the call so the catch block can test it even when MakeStrip
            // throws before setting it.
            string result = String.Empty;

            try
            {
                hfTools.MakeStrip(stripXml, out result);
            }
            catch
            {
                // Any result text the tool produced is logged as an exception; the original
                // exception itself is dropped.
                if (!String.IsNullOrWhiteSpace(result))
                {
                    Logging.LogException(new Exception(result));
                }

                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportFailed_NonMandatory, String.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_CustomStripImportFailed, stripName));
            }

            string stripFilePath = stripParams.ImportParams.OutputFilePathName;
            // A single-file strip without the extension just gets it appended. Every other case,
            // including a path that already has the extension, is rebuilt as the file name under
            // the Strips folder of the file system through the path translator.
            if (!stripFilePath.EndsWith(QUARORIO_FILE_EXTENSION) && stripParams.ImportParams.AllFilePathNames.Length == 1)
            {
                stripFilePath += QUARORIO_FILE_EXTENSION;
            }
            else
            {
                PathType outType = PathType.Absolute;
                string inPath = @"*FileSystem*\Strips\" + Path.GetFileName(stripFilePath);
                pathTranslator.TranslateToAbsolutePath(inPath, ref stripFilePath, ref outType);
            }

            // write strip to db
            string stripCachingXml = StripDefinitions.GetStripXML(
                stripParams.StripID.ToString(),
                stripParams.ImportParams.StripName,
                stripParams.ImportParams.ProofControlDefinition, stripFilePath,
                stripParams.TheStripType.ToString(),
                stripParams.MeasurementDeviceID.ToString(),
                Boolean.TrueString,
                String.Empty,
                Resources.DotProof,
                stripParams.Screenings,
                jobContextID.ToString());
            // The cached entry uses the import-params strip name rather than the generated file
            // name, and it carries the job context ID.
            dbCommon.SetStrips(stripCachingXml);
        }

        /// <summary>
        /// On export, copies each strip file's entry from the strips descreening file into a new
        /// Descreening element on the strip XML. Entries are added only if every file has one, and
        /// all errors are logged and swallowed.
        /// </summary>
        public static void AddDescreeningParams(IPathTranslate pathTranslator, XmlDocument stripXmlDocument)
        {
            try
            {
                PathType pathType = PathType.Absolute;
                string path = string.Empty;
                pathTranslator.TranslateToAbsolutePath(@"*FileSystem*\Strips\strips.xml", ref path, ref pathType);
                // Without the strips file there is no descreening data, and the strip XML is left
                // unchanged.
                if (File.Exists(path))
                {
                    bool addData = true;
                    XmlDocument stripsXmlDoc = new XmlDocument();
                    stripsXmlDoc.Load(path);
                    XmlNodeList fileNodes = stripsXmlDoc.SelectNodes("Strips/File");
                    Dictionary<string, XmlNode> fileNodesDictionary = new Dictionary<string, XmlNode>();
                    foreach (XmlNode fileNode in fileNodes)
                    {
                        // Entries are keyed by their Name text; a duplicate name makes Add throw,
                        // which ends in the catch with nothing added.
                        fileNodesDictionary.Add(fileNode.SelectSingleNode("Name").InnerText, fileNode);
                    }

                    List<string> stripFilesPath = new List<string>(StripHelper.GetAllFileNames(stripXmlDocument));
                    StringBuilder descrxml = new StringBuilder();
                    XmlElement descreeningEl;
                    using (XmlWriter writer = XmlWriter.Create(descrxml))
                    {
                        writer.WriteStartElement("Descreening");
                        // Files are matched by file name only, so the same name in two folders
                        // maps to one entry.
                        foreach (var file in stripFilesPath)
                        {
                            string fileName = Path.GetFileName(file);
                            if (fileNodesDictionary.ContainsKey(fileName))
                            {
                                writer.WriteStartElement("File");
                                writer.WriteRaw(fileNodesDictionary[fileName].InnerXml);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                // A single file with no entry cancels the whole element, so a
                                // strip never carries partial descreening data.
                                addData = false;
                                break;
                            }
                        }
                        writer.WriteEndElement();
                    }

                    if(addData)
                    { 
                        XmlDocument xmlDescreening = new XmlDocument();
                        // The written text is parsed once more and its inner XML copied, because
                        // an element must be created by the document it joins. A strip with no
                        // files still gets an empty Descreening element.
                        xmlDescreening.LoadXml(descrxml.ToString());

                        descreeningEl = stripXmlDocument.CreateElement("Descreening");
                        descreeningEl.InnerXml = xmlDescreening.DocumentElement.InnerXml;
                        stripXmlDocument.DocumentElement.AppendChild(descreeningEl);
                    }
                }                
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// On import, merges the strip's Descreening File entries into the strips descreening file,
        /// or creates that file from them. Errors are logged and swallowed, so a failed merge never
        /// stops the import.
        /// </summary>
        public static void ImportDescreeningParams(IPathTranslate pathTranslator, string stripXml)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(stripXml);
                XmlNode source = xmlDoc.SelectSingleNode("Strip/Descreening");
                // Strips exported without descreening data leave the strips file untouched.
                if (source != null)
                {
                    PathType pathType = PathType.Absolute;
                    string path = string.Empty;
                    pathTranslator.TranslateToAbsolutePath(@"*FileSystem*\Strips\strips.xml", ref path, ref pathType);
                    if (File.Exists(path))
                    {
                        XmlDocument stripsXmlDoc = new XmlDocument();
                        stripsXmlDoc.Load(path);
                        XmlNodeList currentFileNodes = stripsXmlDoc.SelectNodes("Strips/File");
                        XmlNodeList sourceFileNodes = source.SelectNodes("File");
                        Dictionary<string, XmlNode> currentFileNodesDictionary = new Dictionary<string, XmlNode>();
                        foreach (XmlNode fileNode in currentFileNodes)
                        {
                            // Duplicate Name values in either list make Dictionary.Add throw; the
                            // merge then stops before Save, and the file on disk is not changed.
                            currentFileNodesDictionary.Add(fileNode.SelectSingleNode("Name").InnerText, fileNode);
                        }
                        Dictionary<string, XmlNode> sourceFileNodesDictionary = new Dictionary<string, XmlNode>();
                        foreach (XmlNode fileNode in sourceFileNodes)
                        {
                            sourceFileNodesDictionary.Add(fileNode.SelectSingleNode("Name").InnerText, fileNode);
                        }

                        foreach (KeyValuePair<string, XmlNode> xmlNode in sourceFileNodesDictionary)
                        {
                            if (currentFileNodesDictionary.ContainsKey(xmlNode.Key))
                            {
                                // An entry with the same name is overwritten completely by the
                                // imported contents; nothing is merged field by field.
                                currentFileNodesDictionary[xmlNode.Key].InnerXml = xmlNode.Value.InnerXml;
                            }
                            else
                            {
                                // need to add missing descreening params
                                XmlElement fileEl = stripsXmlDoc.CreateElement("File");
                                fileEl.InnerXml = xmlNode.Value.InnerXml;
                                stripsXmlDoc.DocumentElement.AppendChild(fileEl);
                            }
                        }

                        // The whole document is saved back at once, so updates and additions land
                        // together.
                        stripsXmlDoc.Save(path);
                    }
                    else
                    {
                        // No strips file yet: a new one is built whose Strips root holds the
                        // imported File elements exactly as exported.
                        StringBuilder descrxml = new StringBuilder();
                        using (XmlWriter writer = XmlWriter.Create(descrxml))
                        {
                            writer.WriteStartElement("Strips");
                            writer.WriteRaw(source.InnerXml);
                            writer.WriteEndElement();
                        }

                        XmlDocument xmlDescreening = new XmlDocument();
                        xmlDescreening.LoadXml(descrxml.ToString());
                        xmlDescreening.Save(path);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Keeps each file name and puts it under the output folder; the result has the same length
        /// and order as the input.
        /// </summary>
        private static string[] ReplaceFilePathsFromBinToImportedFiles(string[] filePaths, string outputStripImportFolder)
        {
            string[] result = new string[filePaths.Length];
            for (int i = 0; i < filePaths.Length; i++)
            {
                result[i] = Path.Combine(outputStripImportFolder, Path.GetFileName(filePaths[i]));
            }

            return result;
        }

        /// <summary>
        /// Collapses runs of backslashes. Longer patterns are replaced first, e.g. eight
        /// backslashes become two after the first pass and one after the last, and five become two
        /// and then one.
        /// </summary>
        public static string RemoveRedundancyBackslash(string path)
        {
            // remove redundancy backlash
            path = path.Replace(@"\\\\", @"\");
            path = path.Replace(@"\\\", @"\");
            path = path.Replace(@"\\", @"\");
            return path;
        }

        /// <summary>
        /// Looks up the strip's info in the pool and returns its UserDefined flag.
        /// </summary>
        public static bool IsUserDefined(IStripPool stripPool, Guid stripID)
        {
            bool isUserDefined = false;

            if (stripPool.GetStripInfo(stripID).UserDefined)
            {
                isUserDefined = true;
            }

            return isUserDefined;
        }

        /// <summary>
        /// Restores a strip's chart entry on import, optionally under a new strip ID. For a
        /// non-backup import, the template file is first copied into the templates folder, and each
        /// source-to-target path pair is recorded once in stripReplacedPaths.
        /// </summary>
        public static void ImportChartData(IPathTranslate pathTranslator, string stripCacheXml, bool isBackup, ref Dictionary<string,string> stripReplacedPaths, Guid? newStripID = null)
        {         
            // Strips exported without a chart element return null, and nothing is done.
            CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry customStripChartDataEntry = GetChartDataXMLEntry(stripCacheXml);
            if (customStripChartDataEntry != null)
            {
                if (newStripID.HasValue && newStripID.HasValue)
                {
                    customStripChartDataEntry.DatabaseID = newStripID.Value;
                }

                string appPath = SoftwareSuiteEnvironment.GetAppDataPathForSuite();
                if (!isBackup)
                {
                    string stripTemplatePath = customStripChartDataEntry.Template;
                    // Relative templates are taken as relative to the suite app-data path, e.g.
                    // "T\a.xml" under "C:\App" becomes "C:\App\T\a.xml".
                    if (!stripTemplatePath.StartsWith(appPath, StringComparison.OrdinalIgnoreCase))
                    {
                        stripTemplatePath = Path.Combine(appPath, stripTemplatePath);
                    }

                    string newStripTemplatePath = Path.Combine(StripDefinitions.GetTemplatesPath(), Path.GetFileName(stripTemplatePath));
                    // The copy is skipped when the template already sits at its target path; the
                    // comparison ignores case.
                    if(string.Compare(stripTemplatePath.ToLowerInvariant(), newStripTemplatePath.ToLowerInvariant(), true) != 0)
                    {
                        // A different file with the same name is not overwritten: the target gets
                        // a numbered name instead. Identical content reuses the existing name.
                        if (File.Exists(stripTemplatePath) && File.Exists(newStripTemplatePath) && !QuarorioFileHashTool.AreEqual(stripTemplatePath, newStripTemplatePath))
                        {
                            // if file already exists and has different content -> generate another file name
                            newStripTemplatePath = QuarorioExportImportHelper.NumberIfFileExists(newStripTemplatePath);
                        }

                        // Overwrite is allowed, so an identical existing template is simply
                        // replaced with the same bytes.
                        File.Copy(stripTemplatePath, newStripTemplatePath, true);
                        // Only the first target recorded for a source path is kept; later imports
                        // of the same template do not change the mapping.
                        if(!stripReplacedPaths.ContainsKey(stripTemplatePath))
                        {
                            stripReplacedPaths.Add(stripTemplatePath, newStripTemplatePath);
                        }
                    }

                    customStripChartDataEntry.Template = newStripTemplatePath;
                }
                // Stored templates are made relative to app data again. Remove keeps any separator
                // that follows appPath, e.g. "C:\App\T\a.xml" becomes "\T\a.xml" when appPath has
                // no trailing backslash.
                if (customStripChartDataEntry.Template.StartsWith(appPath, StringComparison.OrdinalIgnoreCase))
                {
                    customStripChartDataEntry.Template = customStripChartDataEntry.Template.Remove(0, appPath.Length);
                }

                // Backup restores reach this step with the template path unchanged apart from
                // losing its app-data prefix.
                UpdateChartDataXML(pathTranslator, customStripChartDataEntry);
            }
        }

        /// <summary>
        /// Parses the cached strip XML and builds an entry from its Strip/chart element, or returns
        /// null when that element is missing.
        /// </summary>
        private static QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry GetChartDataXMLEntry(string stripCacheXml)
        {
            CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry chartDataEntry = null;
            XmlDocument xmlDoc = new XmlDocument();                
                
            xmlDoc.LoadXml(stripCacheXml);

            XmlNode oNodeChartEntry = xmlDoc.SelectSingleNode("Strip/chart");
            if (oNodeChartEntry != null)
            {
                chartDataEntry = CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry.CreateFromXMLElement((XmlElement)oNodeChartEntry);
            }

            return chartDataEntry;                                
        }

        /// <summary>
        /// Loads the chart data store through the path translator, adds the entry through
        /// AddEntryAssignNewID, and writes the whole store back.
        /// </summary>
        private static void UpdateChartDataXML(IPathTranslate pathTranslator, CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry newChartDataXMLEntry)
        {
            CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXML chartDataXML = new CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXML();
            chartDataXML.Load(pathTranslator);

            chartDataXML.AddEntryAssignNewID(newChartDataXMLEntry);
            chartDataXML.Save(pathTranslator);
        }
    }
}
