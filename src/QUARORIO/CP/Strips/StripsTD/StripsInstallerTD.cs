/*
 * Installs a strip built from a TIFF, a PDF, a template and a wedge file, split into the install,
 * commit, rollback and uninstall steps that InstallerBaseTemplate asks for. Install imports the
 * TIFF and builds the strip XML. It copies the inputs into system folders, stores and checks the
 * strip through the strip pool, then writes an SQL insert script, an optional ChartData.xml entry
 * and copies of all inputs into an Output folder. Commit only sends a notification email. Rollback
 * undoes each of those effects, using _stripId, the _is…New flags and _stripParams.OutputFolder
 * that Install set along the way. Init(StripParamsTD) has to come before Install. Uninstall needs
 * the strip id from Init(Guid), and its file cleanup also reads _stripParams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Xml;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.CP.Strip;
using QUARORIO.CP.Strip.StripsTD;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ChartData;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Common;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;

using QUARORIO.Shared.Tools.Net.Email;

using IPathTranslate = QUARORIO.Util.Interfaces.IPathTranslate;
using PathType = QUARORIO.Util.Interfaces.PathType;
using QUARORIO.Localized.Resources.Properties;
using Environment = System.Environment;

namespace QUARORIO.CP.Strips.StripsTD
{
    /// <summary>
    /// One instance holds the state of a single strip (id, params, copy flags), so the phase
    /// methods must run on the same instance that did the install.
    /// </summary>
    public class StripsInstallerTD : InstallerBaseTemplate
    {
        private const string QUARORIO_FILE_EXTENSION = ".quarorio";
        private const string TPL_BASE_FOLDER_NAME = "Templates";
        /// <summary>
        /// {0} is filled with the "*FileSystem*" token, giving the relative folder
        /// "*FileSystem*\Strips\", which _pathTranslate resolves to an absolute path when needed.
        /// </summary>
        private const string STRIPS_SYSTEM_FOLDER = @"{0}\Strips\";
        /// <summary>
        /// {0} is filled with the "*ProofControlData*" token, giving the relative folder that the
        /// wedge XML goes into.
        /// </summary>
        private const string PCI_WEDGE_XML_SYSTEM_FOLDER = @"{0}\ProofControlAddOnData\Standards\";
        private const string QUARORIO_CHART_DATA_XML = "ChartData.xml";
        /// <summary>
        /// {0} is the part of TplFileDestination below the templates folder and {1} is the template
        /// file name; WriteChardDataEntry builds the entry's Template value from it.
        /// </summary>
        private const string TPL_CHART_DATA_ENTRY = @"Templates\{0}\{1}";
        private const string STRIPS_CHART_DATA_ENTRY = @"Strips\{0}";
        /// <summary>
        /// Name of the ChartData.xml entry that is copied as the starting point for the new strip's
        /// entry.
        /// </summary>
        private const string QUARORIO_DEFAULT_CHART_DATA_ENTRY = "MediaWedgeV3_Epson-emb-MD_k0";
        /// <summary>
        /// Legacy form: every string value gets an N prefix, {4} is an unquoted hex literal, and
        /// {5} and {7} are inserted raw (0 and NULL).
        /// </summary>
        private const string INSERT_STATEMENT_QUARORIO_STRIP =
            "INSERT INTO [Strip] ([ID], [Name], [Location], [Params], [Preview], [UserDefined], [ProofControlDefinition], [ContextID], [Screening], [LocationPDF]) VALUES (N'{0}', N'{1}', N'{2}', N'{3}',{4}, {5}, N'{6}', {7}, N'{8}', N'{9}')";

        /// <summary>
        /// Same column list without N prefixes; it is chosen when _dbCommon.UseLegacySql is false.
        /// </summary>
        private const string INSERT_STATEMENT_QUARORIO_STRIP_MODERN =
            "INSERT INTO [Strip] ([ID], [Name], [Location], [Params], [Preview], [UserDefined], [ProofControlDefinition], [ContextID], [Screening], [LocationPDF]) VALUES ('{0}', '{1}', '{2}', '{3}', {4}, {5}, '{6}', {7}, '{8}', '{9}')";

        private readonly IMeasurementDevicePool _devicePool;
        private readonly CPInterop.IInterop _interop;
        private readonly IDbCommon2 _dbCommon;
        private readonly IStripPool _stripPool;
        private readonly IPathTranslate _pathTranslate;
        private IEmailClient _emailClient;
        private string _toAddresses;
        private string _fromAddress;
        /// <summary>
        /// Stays Guid.Empty until an import passes or Init(Guid) sets it; DeleteStripInDb skips on
        /// Empty and Uninstall throws.
        /// </summary>
        private Guid _stripId = Guid.Empty; // stripId assigned uppon Installation (parameters passed in method)
        private StripParamsTD _stripParams;

        /// <summary>
        /// Each flag is set only when the matching copy created a new file, so rollback deletes
        /// only this run's files and keeps files that already existed.
        /// </summary>
        private bool _isPCIWedgeNew;
        private bool _isPDFNew;
        private bool _isTplNew;

        public StripsInstallerTD(
            IMeasurementDevicePool devicePool, 
            CPInterop.IInterop interop, 
            IDbCommon2 dbCommon, 
            IStripPool stripPool, 
            IPathTranslate pathTranslate,
            IEmailClient emailClient,
            string toAddresses,
            string fromAddress)
        {
            this._interop = interop;
            this._devicePool = devicePool;
            this._dbCommon = dbCommon;
            _emailClient = emailClient;
            this._stripPool = stripPool;
            this._pathTranslate = pathTranslate;
            _toAddresses = toAddresses;
            _fromAddress = fromAddress;
        }

        /// <summary>
        /// Sets the inputs that Install and the rollback helpers read.
        /// </summary>
        public void Init(StripParamsTD stripParams)
        {
            this._stripParams = stripParams;
        }

        /// <summary>
        /// Sets the strip that Uninstall removes.
        /// </summary>
        public void Init(Guid stripId)
        {
            this._stripId = stripId;
        }

        /// <summary>
        /// WriteChardDataEntry removes this prefix from TplFileDestination to get the template's
        /// relative sub-path.
        /// </summary>
        public string GetTemplatesFolder()
        {
            return Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), TPL_BASE_FOLDER_NAME);
        }

        protected override void Install()
        {
            ParamsStrip paramsStrip = new ParamsStrip();
            paramsStrip.ImportParams.StripName = this._stripParams.StripName;
            paramsStrip.ImportParams.FilePathName = this._stripParams.TiffFile;
            paramsStrip.ImportParams.ProofControlDefinition = this._stripParams.PCIWedgeFile;
            paramsStrip.MeasurementDeviceID = this._stripParams.MeasurementDeviceId;
            paramsStrip.UserDefined = false;

            // On success the importer fills paramsStrip with StripID, OutputFilePathName,
            // AllFilePathNames, TheStripType and Screenings, and everything below uses those
            // values.
            if (StripImporter.Import(paramsStrip, this._interop.HFTools) == ParamsStrip.ImportStrip.ImportResult.Passed)
            {
                this._stripId = paramsStrip.StripID;
                string filePathNameQUARORIO = paramsStrip.ImportParams.OutputFilePathName;
                var stripName = paramsStrip.ImportParams.StripName.Trim();

                // The extension is added only when the import produced exactly one file. For
                // example, "C:\in\Strip1" becomes "C:\in\Strip1.quarorio"; with several output
                // files the name is left as it is.
                if (!filePathNameQUARORIO.EndsWith(QUARORIO_FILE_EXTENSION) && paramsStrip.ImportParams.AllFilePathNames.Length == 1)
                {
                    filePathNameQUARORIO = filePathNameQUARORIO + QUARORIO_FILE_EXTENSION;
                }

                // Only the file name is kept, so "C:\in\Strip1.quarorio" becomes
                // "*FileSystem*\Strips\Strip1.quarorio". The token path is what the strip XML and
                // the SQL script store.
                string filePathNameQuarorioSystemLocation =
                     Path.Combine(
                         string.Format(STRIPS_SYSTEM_FOLDER, "*FileSystem*"),
                         Path.GetFileName(filePathNameQUARORIO));

                // The PDF is stored under the same tokenized Strips folder, using only its file
                // name.
                string stripLocationPDFFileName = Path.Combine(
                    string.Format(STRIPS_SYSTEM_FOLDER, "*FileSystem*"),
                    Path.GetFileName(_stripParams.PdfFile));
                string contextId = Resources.Cont;

                string prfControlDefinitionSystemLocation = string.Empty;
                // For external devices the proof control location stays empty, and no template,
                // wedge or chart work is done.
                if (_devicePool.IsInternalMeasurementDevice(_stripParams.MeasurementDeviceId))
                {
                    prfControlDefinitionSystemLocation = Path.Combine(
                                string.Format(PCI_WEDGE_XML_SYSTEM_FOLDER, "*ProofControlData*"),
                                Path.GetFileName(_stripParams.PCIWedgeFile));
                }

                string stripXML = StripDefinitions.GetStripXML(
                    paramsStrip.StripID.ToString(),
                    stripName,
                    prfControlDefinitionSystemLocation,
                    filePathNameQuarorioSystemLocation,
                    paramsStrip.TheStripType.ToString(),
                    paramsStrip.MeasurementDeviceID.ToString(),
                    paramsStrip.UserDefined.ToString(),
                    stripLocationPDFFileName,
                    contextId,
                    paramsStrip.Screenings);

                //create a copy of the inputs in final locations
                CopyFilesInFinalPositions();

                // CopyFilesInFinalPositions runs before this call, so the relative paths in
                // stripXML already point at copied files when the strip is stored.
                if (_stripPool.SetStrips(stripXML))
                {
                    // The cache is rebuilt so that RunStripCheck, and later GetStripInfo, can see
                    // the new strip.
                    _stripPool.MakeStripCache();

                    GUIControlingElement strip = null;
                    // Besides checking the strip, this returns the element whose description
                    // supplies the Params XML for the SQL script.
                    if (!RunStripCheck(paramsStrip.StripID, out strip))
                    {
                        throw new InvalidOperationException(
                            "Failed to update Strip size DB and retrieve GUIControlingElement.");
                    }

                    // Must run first because it sets _stripParams.OutputFolder, which
                    // GenerateSQLScript and CopyToOutputFolder write into.
                    CreateOutputFolder();
                    GenerateSQLScript(filePathNameQUARORIO, strip, filePathNameQuarorioSystemLocation, prfControlDefinitionSystemLocation, stripLocationPDFFileName);

                    // Only add the ChartDataXML entry for internal devices
                    if (_devicePool.IsInternalMeasurementDevice(_stripParams.MeasurementDeviceId))
                    {
                        // The entry is written before CopyToOutputFolder, so the copy of
                        // ChartData.xml placed in Output already contains it.
                        WriteChardDataEntry(filePathNameQUARORIO);
                    }

                    CopyToOutputFolder(filePathNameQUARORIO);
                }
                else
                {
                    throw new InvalidOperationException("Failed to save Strip id DB.");
                }
            }
            else
            {
                throw new InvalidOperationException("StripImporter.Import did not passed");
            }
        }

        protected override void Commit()
        {
            // Only notifies; by this point all files and database changes are already in place.
            SendEmailToDev();
        }

        protected override void Rollback()
        {
            // Each step guards itself: the database step on Guid.Empty, the file deletes on the
            // _is…New flags, chart data on the file existing, and output on OutputFolder being
            // set. This lets rollback run after a failure at any point in Install.
            DeleteStripInDb();
            DoFileCopyRollback();
            CleanupChartData();
            CleanupOutput();
        }

        protected override void Uninstall()
        {
            // Uninstall works only on a strip whose id was set, either by Init(Guid) or by an
            // earlier Install on this instance.
            if (this._stripId == Guid.Empty)
            {
                throw new InvalidOperationException("Unistallation params not set.");
            }

            // Cleanup TIFF, TPL, PDF, and Wedge
            CleanupFiles();

            // Delete TPL entry if necessary before cleanup 
            CleanupChartData();

            // Delete item only after Paramter insert when uninstalling  strip in DB
            DeleteStripInDb();
        }


        /// <summary>
        /// Deletes all the added files.
        /// </summary>
        private void CleanupFiles()
        {
            // The paths come from the cached pool record, so this has to run before
            // DeleteStripInDb rebuilds the cache without the strip.
            StripCacheItem stripRecord = _stripPool.GetStripInfo(_stripId);

            File.Delete(stripRecord.FilePathName);
            File.Delete(stripRecord.FilePathNamePDF);

            // This reads _stripParams as well, so uninstalling an internal-device strip also needs
            // the strip params set.
            if (_devicePool.IsInternalMeasurementDevice(_stripParams.MeasurementDeviceId))
            {
                File.Delete(stripRecord.ProofControlDefinitionFilePathName);
                // The template path is rebuilt from the params, the same way CopyTpl built it,
                // because the cache record is not used for it.
                File.Delete(Path.Combine(_stripParams.TplFileDestination, Path.GetFileName(_stripParams.TplFile)));
            }
        }

        /// <summary>
        /// Copies file to final locations in the work directory
        /// </summary>
        private void CopyFilesInFinalPositions()
        {
            //copy PDF to its system location
            CopyPDF();

            // Same device test as Install, so the template and wedge are copied only where the
            // chart entry and proof control location are also created.
            if (_devicePool.IsInternalMeasurementDevice(_stripParams.MeasurementDeviceId))
            {
                //copy tiff template to its system location
                CopyTpl();

                //copy Wedge to its system location
                CopyPCIWedgeXml();
            }
        }

        

        /// <summary>
        ///  PCI Wedge XMl - *ProofControlData*\Standards
        /// </summary>
        private void CopyPCIWedgeXml()
        {
            //get file destination
            string nameAbsolutePath = string.Empty;
            PathType pathType = PathType.Relative;

            string prfControlSystemLocationPath = string.Format(PCI_WEDGE_XML_SYSTEM_FOLDER, "*ProofControlData*");

            // The relative "*ProofControlData*\Standards\<name>" path is turned into an absolute
            // path before it is checked and copied.
            _pathTranslate.TranslateToAbsolutePath(Path.Combine(prfControlSystemLocationPath, Path.GetFileName(_stripParams.PCIWedgeFile)), ref nameAbsolutePath, ref pathType);

            if (!File.Exists(nameAbsolutePath)) // if file exists, we already have that wedge. 
            {
                if (!Directory.Exists(Path.GetDirectoryName(nameAbsolutePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(nameAbsolutePath));
                }

                // The flag is set just before the copy, so DeletePCIWedgeXml removes the file only
                // when this run created it.
                _isPCIWedgeNew = true;
                File.Copy(_stripParams.PCIWedgeFile, nameAbsolutePath);
            }
        }

        /// <summary>
        /// Copy TPL to its destination path 
        /// </summary>
        private void CopyTpl()
        {
            //get file destination
            string tplFilePath = string.Empty;
            // TplFileDestination is used as an absolute folder here without translation.
            tplFilePath = Path.Combine(_stripParams.TplFileDestination, Path.GetFileName(_stripParams.TplFile));

            if (!File.Exists(tplFilePath)) //if tpl exists do not copy it. 
            {
                // If the template already exists the flag stays false, so rollback keeps the
                // shared template.
                _isTplNew = true;
                if (!Directory.Exists(Path.GetDirectoryName(tplFilePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(tplFilePath));
                }
                File.Copy(_stripParams.TplFile, tplFilePath);
            }
        }

        /// <summary>
        ///  {FileSystem}\Strips\
        ///  Copy Pdf
        /// </summary>
        private void CopyPDF()
        {
            //get file destination
            string nameAbsolutePath = string.Empty;
            PathType pathType = PathType.FileSystem;


            string filePathNamePDFSystemLocation = string.Format(STRIPS_SYSTEM_FOLDER, "*FileSystem*");

            _pathTranslate.TranslateToAbsolutePath(Path.Combine(filePathNamePDFSystemLocation, Path.GetFileName(_stripParams.PdfFile)), ref nameAbsolutePath, ref pathType);

            // A PDF with the same file name that already exists is kept as is and not overwritten,
            // and _isPDFNew stays false.
            if (!File.Exists(nameAbsolutePath))
            {
                if (!Directory.Exists(Path.GetDirectoryName(nameAbsolutePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(nameAbsolutePath));
                }

                _isPDFNew = true;
                File.Copy(_stripParams.PdfFile, nameAbsolutePath);
            }
        }

        /// <summary>
        /// Checks strip information created in the DB with the information from TIFF
        /// </summary>
        /// <param name="stripId"></param>
        /// <param name="strip"></param>
        private bool RunStripCheck( Guid stripId, out GUIControlingElement strip)
        {
            StripCheckTD stripCheck = new StripCheckTD(_stripPool, _dbCommon, _interop);
            // The result decides whether Install continues, and strip is the element that
            // GenerateSQLScript parses.
            return stripCheck.CheckStrip(stripId, out strip);
        }

        private void CreateOutputFolder()
        {
            // The folder is always "<ImportFolder>\Output". OutputFolder stays null until this
            // runs, which is what lets CleanupOutput skip it.
            _stripParams.OutputFolder = Path.Combine(_stripParams.ImportFolder, "Output");
            if (!Directory.Exists(_stripParams.OutputFolder))
            {
                Directory.CreateDirectory(_stripParams.OutputFolder);
            }
        }

        private void GenerateSQLScript(string locationQuarorioAbsuluth, GUIControlingElement stripElement, string locationQuarorio, 
            string proofControlDef, string locationPdf)
        {
            if (File.Exists(Path.Combine(_stripParams.OutputFolder, "InsertNewQUARORIOStrip.sql")))
                File.Delete(Path.Combine(_stripParams.OutputFolder, "InsertNewQUARORIOStrip.sql"));

            var doc = new XmlDocument();
            // The Params node is taken from the checked DB description, then its absolute
            // .quarorio path is swapped for the *FileSystem* relative one, so the script works on
            // other installs.
            doc.LoadXml(stripElement.description);
            // OuterXml includes the Params element itself, not just its children, so the whole
            // element is stored in the Params column.
            var @params = doc.SelectSingleNode("Strip/Params").OuterXml;

            // Runs of backslashes are collapsed before matching. If the text still differs from
            // the path inside Params, Replace changes nothing and the absolute path stays in the
            // script.
            locationQuarorioAbsuluth = RemoveRedundancyBackslash(locationQuarorioAbsuluth);
            @params = @params.Replace(locationQuarorioAbsuluth, locationQuarorio);

            //Get strip preview
            byte[] previewBuffer = null;
            int dataSize = 0;
            // The preview bytes are read back from the database by strip id; they become the hex
            // literal in the script.
            _dbCommon.GetStripPreview(_stripId, out previewBuffer, out dataSize);

            if (File.Exists(Path.Combine(_stripParams.OutputFolder, "InsertNewQUARORIOStrip.sql")))
                File.Delete(Path.Combine(_stripParams.OutputFolder, "InsertNewQUARORIOStrip.sql"));

            // AppendAllText creates the file that was just deleted, so the script starts with this
            // marker.
            File.AppendAllText(Path.Combine(_stripParams.OutputFolder, "InsertNewQUARORIOStrip.sql"), "/* BEGIN Strip Insert ******* */");

            // The legacy strip insert statement will have a trailing 'N; the newer statement formatting should not include the N.
            var insertStatement = _dbCommon.UseLegacySql ? INSERT_STATEMENT_QUARORIO_STRIP : INSERT_STATEMENT_QUARORIO_STRIP_MODERN;

            // Preview bytes {0x1A, 0x2B} give BitConverter text "1A-2B", which becomes "0x1A2B".
            // The id is upper-cased, and quotes are doubled so that O'Neil becomes O''Neil.
            // ContextID is the unquoted NULL and Screening is fixed to "Contone".
            string stripToInsert = Environment.NewLine + string.Format(insertStatement,
                _stripId.ToString().ToUpperInvariant(),
                EscapeSqlLiteral(_stripParams.StripName),
                EscapeSqlLiteral(locationQuarorio),
                EscapeSqlLiteral(@params),
                "0x" + BitConverter.ToString(previewBuffer).Replace("-", ""), // BYTE_ARRAY 
                0, // No user defined
                EscapeSqlLiteral(proofControlDef),
                "NULL",
                "Contone",
                EscapeSqlLiteral(locationPdf));
            File.AppendAllText(Path.Combine(_stripParams.OutputFolder, "InsertNewQUARORIOStrip.sql"), stripToInsert);
            File.AppendAllText(Path.Combine(_stripParams.OutputFolder, "InsertNewQUARORIOStrip.sql"), Environment.NewLine + "/* END Strip Insert ******* */");
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubling single quotes keeps a value inside its SQL literal. A null value stays
            // null, which string.Format writes as empty text, giving ''.
            return value == null ? null : value.Replace("'", "''");
        }

        public static string RemoveRedundancyBackslash(string path)
        {
            // The order matters because each Replace is one pass that does not overlap itself.
            // Five backslashes become one plus one (two) after the first line, then one after the
            // third line. A leading "\\" of a UNC path is also reduced to "\".
            path = path.Replace(@"\\\\", @"\"); //\\\\ - 4 backslash
            path = path.Replace(@"\\\", @"\"); //\\\ 3 backslash
            path = path.Replace(@"\\", @"\");//\\ 2 backslash

            return path;
        }

        /// <summary>
        /// returns the path of QUARORIO_CHART_DATA_XML
        /// </summary>
        /// <returns></returns>
        private string GetChartDataPath(string chartDataFileName)
        {
            PathType pathType = PathType.Shared;
            var chartDataPath = string.Empty;
            // The file name goes under the "*FileSystem*" token, for example
            // "*FileSystem*\ChartData.xml", and is resolved with PathType.Shared as the starting
            // type.
            _pathTranslate.TranslateToAbsolutePath("*FileSystem*" + "\\" + chartDataFileName,
                ref chartDataPath,
                ref pathType);
            return chartDataPath;
        }
        /// <summary>
        /// Get whether the file is readonly
        /// </summary>
        /// <param name="chartDataPath"></param>
        /// <returns></returns>
        static private bool GetIsReadOnly(string chartDataPath)
        {
            bool isReadOnly = false;
            // Tests only the ReadOnly bit, so other attributes such as Hidden do not matter.
            if ((File.GetAttributes(chartDataPath) &
                 FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                isReadOnly = true;
            }
            return isReadOnly;
        }

        private void CopyToOutputFolder(string quarorioFile)
        {
            // Every copy into Output goes through SafeCopy, so files left from an earlier run are
            // overwritten even when they are read-only.
            SafeCopy(_stripParams.TiffFile, Path.Combine(_stripParams.OutputFolder, Path.GetFileName(_stripParams.TiffFile)));
            SafeCopy(_stripParams.PdfFile, Path.Combine(_stripParams.OutputFolder, Path.GetFileName(_stripParams.PdfFile)));

            //Copy quarorio file in SingleStrip mode
            if (File.Exists(quarorioFile))
            {
                SafeCopy(quarorioFile, Path.Combine(_stripParams.OutputFolder, Path.GetFileName(quarorioFile)));
            }
           
            // Only attempt to copy these files if an internal measurement device is in use.
            if (_devicePool.IsInternalMeasurementDevice(_stripParams.MeasurementDeviceId))
            {
                SafeCopy(_stripParams.PCIWedgeFile, Path.Combine(_stripParams.OutputFolder, Path.GetFileName(_stripParams.PCIWedgeFile)));
                // ChartData.xml is copied from its resolved shared location after
                // WriteChardDataEntry, so it includes the new entry.
                SafeCopy(GetChartDataPath(QUARORIO_CHART_DATA_XML), Path.Combine(_stripParams.OutputFolder, QUARORIO_CHART_DATA_XML));
                SafeCopy(_stripParams.TplFile, Path.Combine(_stripParams.OutputFolder, Path.GetFileName(_stripParams.TplFile)));
            }
        }

        private void SafeCopy(string sourcePath, string destinationPath)
        {
            if (File.Exists(destinationPath))
            {
                // File.Copy with overwrite fails on a read-only destination, so the destination's
                // attributes are reset first.
                File.SetAttributes(destinationPath, FileAttributes.Normal);
            }

            File.Copy(sourcePath, destinationPath, true);
        }

        private void SendEmailToDev()
        {
            // Either separator splits the list, so "a;b,c" gives three recipients and "a;;b" gives
            // an empty entry between them. A null or empty setting leaves the list empty.
            char[] splitDelimiters = new Char[] { ';', ',' };
            var toAddresses = new string[] { };
            var ccAddresses = new string[] { };
            var bccAddresses = new string[] { };

            if (!string.IsNullOrEmpty(_toAddresses))
            {
                toAddresses = _toAddresses.Split(splitDelimiters);
            }

            // A new Guid is passed with each send, and the body names the strip from _stripParams.
            _emailClient.SendMailAsync(Guid.NewGuid(), _fromAddress, toAddresses, ccAddresses, bccAddresses,
                "TD Add Strip - Email To Dev", string.Format("Output for QUARORIO Strip '{0}' is successfully created.", _stripParams.StripName));
        }

        private void DoFileCopyRollback()
        {
            // Mirrors CopyFilesInFinalPositions, including its device test, so only the files that
            // step could have created are considered.
            DeletePDF();

            if (_devicePool.IsInternalMeasurementDevice(_stripParams.MeasurementDeviceId))
            {
                DeleteTpl();
                DeletePCIWedgeXml();
            }
        }

        /// <summary>
        ///  Strip - {FileSystemToken}\Strips\
        ///  Delete pdf
        /// </summary>
        private void DeletePDF()
        {
            if (_isPDFNew)
            {
                string nameAbsolutePath = string.Empty;
                PathType pathType = PathType.FileSystem;

                string filePathNamePDF = string.Format(STRIPS_SYSTEM_FOLDER, "*FileSystem*");

                // Rebuilds the same translated path that CopyPDF wrote to, from the same folder
                // format and file name.
                _pathTranslate.TranslateToAbsolutePath(Path.Combine(filePathNamePDF, Path.GetFileName(_stripParams.PdfFile)), ref nameAbsolutePath, ref pathType);

                File.Delete(nameAbsolutePath);
            }
        }

        /// <summary>
        /// Delete TPL - {Shared}\\Templates\{2}\{0}.tpl
        /// </summary>
        private void DeleteTpl()
        {
            if (_isTplNew)
            {
                string nameAbsolutePath = string.Empty;
                PathType pathType = PathType.FileSystem;

                string filePathNamePDF = _stripParams.TplFileDestination;

                // Unlike CopyTpl, the destination folder is passed through path translation before
                // deleting.
                _pathTranslate.TranslateToAbsolutePath(Path.Combine(filePathNamePDF, Path.GetFileName(_stripParams.TplFile)), ref nameAbsolutePath, ref pathType);

                File.Delete(nameAbsolutePath);
            }
        }

        private void DeletePCIWedgeXml()
        {
            if (_isPCIWedgeNew)
            {
                //get file destination
                string nameAbsolutePath = string.Empty;
                PathType pathType = PathType.FileSystem;


                string prfControlFileSystemLocation = string.Format(PCI_WEDGE_XML_SYSTEM_FOLDER, "*ProofControlData*");


                // Recomputes the wedge path from the same "*ProofControlData*" folder and file
                // name that CopyPDCIWedgeXml used.
                _pathTranslate.TranslateToAbsolutePath(Path.Combine(prfControlFileSystemLocation, Path.GetFileName(_stripParams.PCIWedgeFile)), ref nameAbsolutePath, ref pathType);

                File.Delete(nameAbsolutePath);
            }
        }

        private void CleanupChartData()
        {
            // Shared by Rollback and Uninstall. It does nothing if ChartData.xml is missing, and
            // it removes entries tied to _stripId through ChartDataBase.DeleteStrips.
            var chartDataPath = GetChartDataPath(QUARORIO_CHART_DATA_XML);			
            if (File.Exists(chartDataPath))
            {
                bool isReadOnly = GetIsReadOnly(chartDataPath);
                if(isReadOnly)
                {
                    File.SetAttributes(chartDataPath, FileAttributes.Normal);
                }

                var chartData = new ChartDataBase();
                var stripIdList = new List<Guid>();
                stripIdList.Add(_stripId);
                chartData.DeleteStrips(stripIdList, _pathTranslate, QUARORIO_CHART_DATA_XML);

                // A read-only attribute cleared above is restored, so the file keeps its original
                // protection after editing.
                if(isReadOnly)
                {
                    File.SetAttributes(chartDataPath, FileAttributes.ReadOnly);
                }
            }
        }

        private void DeleteStripInDb()
        {
            // Guid.Empty means no import passed and no id was set, so there is no database row to
            // remove.
            if (_stripId != Guid.Empty)
            {
                string notUsed = string.Empty;
                // The out message is ignored, and the cache is rebuilt afterwards so the pool no
                // longer lists the strip.
                _dbCommon.RemoveStrip(_stripId, out notUsed);
                _stripPool.MakeStripCache();
            }
        }

        private void CleanupOutput()
        {
            if (_stripParams.OutputFolder != null)
            {
                // The delete is recursive, so the whole Output folder goes, including any files
                // left there by earlier runs.
                Directory.Delete(_stripParams.OutputFolder, true);
            }
        }

        /// <summary>
        /// Writes the custom strip ChartData.xml entry for the newly uploaded strip.
        /// </summary>
        /// <param name="filePathName"></param>
        private void WriteChardDataEntry(string filePathName)
        {
            var chartDataPath = GetChartDataPath(QUARORIO_CHART_DATA_XML);			
            // No entry is written when ChartData.xml does not already exist at the shared
            // location.
            if (File.Exists(chartDataPath))
            {
                bool isReadOnly = GetIsReadOnly(chartDataPath);
                if(isReadOnly)
                {
                    File.SetAttributes(chartDataPath, FileAttributes.Normal);
                }

                ChartDataBase chartData = new ChartDataBase();
                // A failed load is only logged, and the method goes on with whatever Entries
                // holds.
                if (!chartData.Load(_pathTranslate, QUARORIO_CHART_DATA_XML))
                {
                    Logging.LogMessage(string.Format("internal message chart file '{0}' not exist", QUARORIO_CHART_DATA_XML));
                }

                ChartDataXMLEntry preExisitingEntry = new ChartDataXMLEntry();
                // The last entry whose name matches is copied. If none matches, the blank entry
                // created above is used.
                foreach (ChartDataXMLEntry eachEntry in chartData.Entries)
                {
                    if (eachEntry.Name == QUARORIO_DEFAULT_CHART_DATA_ENTRY)
                    {
                        preExisitingEntry = new ChartDataXMLEntry(eachEntry);
                    }
                }

                // A strip file "C:\in\Strip1.quarorio" gives FilePath "Strips\Strip1.quarorio".
                preExisitingEntry.FilePath = string.Format(STRIPS_CHART_DATA_ENTRY, Path.GetFileName(filePathName));
                // With TplFileDestination "D:\App\Templates\Vendor" and templates folder
                // "D:\App\Templates", basePath is "\Vendor". Template then becomes
                // "Templates\\Vendor\t.tpl", with a doubled separator.
                string basePath = _stripParams.TplFileDestination.Replace(this.GetTemplatesFolder(), string.Empty);
                string tplFileName = Path.GetFileName(_stripParams.TplFile);
                preExisitingEntry.Template = string.Format(TPL_CHART_DATA_ENTRY, basePath, tplFileName);
                preExisitingEntry.Manufacturer = _stripParams.Manufacturer;
                preExisitingEntry.Name = _stripParams.ChartEntryName;
                preExisitingEntry.DatabaseID = _stripId;

                // The wedge ID is extracted from the Proof Control Document
                StripProofControlWrapper proofControlWrapper = new StripProofControlWrapper();
                string errMsg;
                // errMsg is not checked, so WedgeID is whatever the wrapper holds after the load
                // attempt.
                proofControlWrapper.LoadWedge(_stripParams.PCIWedgeFile, out errMsg);
                preExisitingEntry.WedgeID = proofControlWrapper.WedgeID;

                chartData.AddEntryAssignNewID(preExisitingEntry);
                // The whole chart file is saved again through path translation, then its read-only
                // flag is restored if it had one.
                chartData.Save(_pathTranslate, QUARORIO_CHART_DATA_XML);

                if(isReadOnly)
                {
                    File.SetAttributes(chartDataPath, FileAttributes.ReadOnly);
                }
            }
        }
    }
}
