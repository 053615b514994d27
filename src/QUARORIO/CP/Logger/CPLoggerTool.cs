/*
 * Writes a job log as one XML file in the configured logger folder, with a copy of a default XSL
 * stylesheet beside it so the log can be viewed styled. Every public operation first calls
 * CheckFile, which copies the stylesheet if it is missing and creates an empty Log document if the
 * log file does not exist; only when that succeeds does it append, clean up, export or reset.
 * AddJobLogEntry loads the whole file, appends one Job element built by MakeJobNode and saves it
 * back. Cleanup, depending on the configured method, moves the full log to a numbered backup or
 * deletes it once it holds too many entries or has aged, after which the next CheckFile starts a
 * fresh file.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using System.Xml;
using System.Resources;
using System.Globalization;

using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;

using System.Windows.Forms.Design;


using BasicTools;

using QUARORIO.Util;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CP.Logger
{
    public class CPLoggerTool : ICPLoggerTool
    {
        #region Private Area
        /// <summary>
        /// Both names are resolved inside _systemDefaults.LoggerFilePath; XslFileName is also
        /// written as the relative href of the log's xml-stylesheet instruction, so the two files
        /// must stay in the same folder.
        /// </summary>
        private const string LogFileName = "ColorProofLog.xml"; 
        private const string XslFileName = "transform.xsl";
        /// <summary>
        /// Format pattern that NextAvailableFilename inserts into a file name; {0} becomes the
        /// backup index, e.g. "ColorProofLog (3).xml".
        /// </summary>
        private static string numberPattern = " ({0})";
        private ICPSystemDefaults _systemDefaults;
        private IPathTranslate _pathTranslater;

        public CPLoggerTool(ICPSystemDefaults systemDefaults, IPathTranslate pathTranslater)
        {
            _systemDefaults = systemDefaults;
            _pathTranslater = pathTranslater;
        }

        /// <summary>
        /// Appends one job entry; nothing is written when the log folder is not configured or the
        /// log cannot be prepared, and any load or save failure is absorbed by PutLogEntry.
        /// </summary>
        public void AddJobLogEntry(ILogJobInfo logJobInfo)
        {
            string logFilePath = string.Empty;
            if (CheckFile(out logFilePath))
            {
                PutLogEntry(logJobInfo, logFilePath);
            }
        }

        /// <summary>
        /// Dispatches on LoggerEntriesMethod; any other value leaves the log untouched. Both
        /// branches replace the whole file rather than trimming single entries.
        /// </summary>
        public void Cleanup()
        {
            switch (_systemDefaults.LoggerEntriesMethod)
            {
                case EntriesMethod.EntryCount:
                    CountCleanup();
                    break;
                case EntriesMethod.Time:
                    TimeCleanup();
                    break;
            }
        }

        /// <summary>
        /// Copies the log and its stylesheet into the folder the user picks, so the exported file's
        /// relative stylesheet reference still resolves there. The dialog only opens if CheckFile
        /// succeeds, and every exception, including one from either copy, is swallowed.
        /// </summary>
        public void ExportLogFile()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML|*.xml";
            sfd.FileName = "ColorProofLog";
            try
            {
                string fileName = Path.Combine(_systemDefaults.LoggerFilePath, LogFileName);
                string xslName = Path.Combine(_systemDefaults.LoggerFilePath, XslFileName);
                // CheckFile overwrites fileName with the same combined path through its out
                // parameter; && short-circuits, so the dialog is not shown when preparation fails.
                if (CheckFile(out fileName) && sfd.ShowDialog() == DialogResult.OK)
                {
                    FileInfo info = new FileInfo(sfd.FileName);

                    // The stylesheet keeps its fixed name next to the export whatever name the
                    // user chose for the log, because the href inside the log names transform.xsl.
                    string xslpath = Path.Combine(info.Directory.FullName, XslFileName);
                    File.Copy(fileName, info.FullName, true);
                    File.Copy(xslName, xslpath, true);
                }
            }
            catch { }
        }

        /// <summary>
        /// Asks for confirmation, then empties the root Log element in place. The XML declaration
        /// and stylesheet instruction lie outside DocumentElement and survive, and the file's
        /// creation time used by week and month cleanup is not reset.
        /// </summary>
        public void ResetLogFile()
        {
            if (MessageBox.Show(Localized.Resources.Properties.Resources.ResetFileLogYesNo, Localized.Resources.Properties.Resources.ResetLogFileCaption, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                string fileName = Path.Combine(_systemDefaults.LoggerFilePath, LogFileName);
                if (File.Exists(fileName))
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(fileName);
                        // XmlNode.RemoveAll drops both the child Job elements and any attributes
                        // of the root.
                        doc.DocumentElement.RemoveAll();
                        doc.Save(fileName);
                    }
                    catch
                    {
                        // On a load or save failure the file preparation runs again; it copies a
                        // missing stylesheet or creates a missing log but does not overwrite an
                        // existing file.
                        CheckFile();
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the log folder and reports whether the log file is usable. Returns false when
        /// LoggerFilePath is empty or when any copy or write throws; logFilePath is only set once
        /// the stylesheet step has passed, so callers must not use it when the result is false.
        /// </summary>
        private bool CheckFile(out string logFilePath)
        {
            bool result = true;

            logFilePath = string.Empty;

            //check if xslFile exists, if not, copy default transform.xsl to log folder

            PathType type = PathType.ServerDefaults;


            string xslSource = String.Empty;
            string backupPath = String.Empty;
            // The path translator turns the prefixed default path into an absolute source path in
            // xslSource; type is passed by ref and may be changed by it.
            _pathTranslater.TranslateToAbsolutePath("*FileSystem*\\DEFAULTS\\transform.xsl", ref xslSource, ref type);



            if (!string.IsNullOrEmpty(_systemDefaults.LoggerFilePath))
            {

                try
                {
                    backupPath = Path.Combine(_systemDefaults.LoggerFilePath, XslFileName);
                    // An existing stylesheet in the log folder is never overwritten, so edits made
                    // to that copy are kept.
                    if (!File.Exists(backupPath))
                    {
                        File.Copy(xslSource, backupPath);
                    }

                    if (result)
                    {
                        logFilePath = Path.Combine(_systemDefaults.LoggerFilePath, LogFileName);
                        if (!File.Exists(logFilePath))
                        {
                            // Creates and closes an empty file first, then the XmlTextWriter
                            // rewrites it with a declaration, the xml-stylesheet instruction and
                            // an empty Log root, the shape that PutLogEntry and the cleanup XPath
                            // "/Log/Job" expect.
                            File.Create(logFilePath).Close();
                            var xl = new XmlTextWriter(logFilePath, Encoding.Default);
                            xl.WriteStartDocument();

                            string stylesheetData = string.Format("type='text/xsl' href='{0}'", XslFileName);

                            xl.WriteProcessingInstruction("xml-stylesheet", stylesheetData);

                            xl.WriteStartElement("Log");
                            xl.WriteEndElement();
                            xl.Close();
                            // Week and month cleanup compare against the file's creation time, so
                            // a newly created log restarts that period from now.
                            File.SetCreationTime(logFilePath, DateTime.Now);
                        }
                    }

                }
                catch
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Performs the same stylesheet and log-file preparation as the overload above without
        /// handing the path back; used as recovery after a failed load or save.
        /// </summary>
        private bool CheckFile()
        {
            bool result = true;
            // Check if xslFile exists, if not, copy default transform.xsl to log folder
            PathType type = PathType.ServerDefaults;

            string xslSource = String.Empty;
            string backupPath = String.Empty;
            string logFilePath = String.Empty;

            _pathTranslater.TranslateToAbsolutePath("*FileSystem*\\DEFAULTS\\transform.xsl", ref xslSource, ref type);

            if (!string.IsNullOrEmpty(_systemDefaults.LoggerFilePath))
            {

                try
                {
                    backupPath = Path.Combine(_systemDefaults.LoggerFilePath, XslFileName);
                    if (!File.Exists(backupPath))
                    {
                        File.Copy(xslSource, backupPath);
                    }

                    if (result)
                    {
                        logFilePath = Path.Combine(_systemDefaults.LoggerFilePath, LogFileName);
                        if (!File.Exists(logFilePath))
                        {
                            File.Create(logFilePath).Close();
                            var xl = new XmlTextWriter(logFilePath, Encoding.Default);
                            xl.WriteStartDocument();

                            string stylesheetData = string.Format("type='text/xsl' href='{0}'", XslFileName);

                            xl.WriteProcessingInstruction("xml-stylesheet", stylesheetData);

                            xl.WriteStartElement("Log");
                            xl.WriteEndElement();
                            xl.Close();
                            File.SetCreationTime(logFilePath, DateTime.Now);
                        }
                    }

                }
                catch
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Each entry rewrites the whole file: load, append one Job element, save. If the file is
        /// not well-formed XML the load throws and the entry is dropped; the recovery call leaves
        /// an existing file as it is.
        /// </summary>
        private void PutLogEntry(ILogJobInfo jobInfo, string logFile)
        {

            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(logFile);
                MakeJobNode(doc, jobInfo);
                doc.Save(logFile);

            }
            catch
            {
                CheckFile();
            }
        }

        /// <summary>
        /// Builds one Job element with a Time attribute, a fixed sequence of child elements copied
        /// from jobInfo, an Images list and a Messages list, and appends it as the last child of
        /// the root Log element.
        /// </summary>
        private void MakeJobNode(XmlDocument logXml, ILogJobInfo jobInfo)
        {
            // The Time attribute is DateTime.Now.ToString() in the current culture;
            // ExistsOldEntryInLog reads it back with DateTime.Parse, which succeeds only while the
            // culture's date format can parse what was written.
            XmlNode jobNode = logXml.CreateElement("Job");

            (jobNode as XmlElement).SetAttribute("Time", DateTime.Now.ToString());

            XmlNode node = logXml.CreateElement("Id");
            node.InnerText = jobInfo.JobId;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("Name");
            node.InnerText = jobInfo.JobName;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("State");
            node.InnerText = jobInfo.JobState;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("Type");
            node.InnerText = jobInfo.JobType;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("NestingTemplate");
            node.InnerText = jobInfo.NestingTemplate;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("Printer");
            node.InnerText = jobInfo.Printer;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("JobFrameWidth");
            node.InnerText = jobInfo.JobFrameWidth;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("JobFrameHeight");
            node.InnerText = jobInfo.JobFrameHeight;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("Created");
            node.InnerText = jobInfo.Created;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("Printed");
            node.InnerText = jobInfo.Printed;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("Priority");
            node.InnerText = jobInfo.Priority;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("Copies");
            node.InnerText = jobInfo.Copies;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("MediaUsagePerJob");
            node.InnerText = jobInfo.MediaUsagePerJob;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("InkUsagePerJob");
            node.InnerText = jobInfo.InkUsagePerJob;
            jobNode.AppendChild(node);

            node = logXml.CreateElement("UsedMediaType");
            node.InnerText = jobInfo.UsedMediaType;
            jobNode.AppendChild(node);

            // One Image element per entry in jobInfo.Images, in list order; an empty list still
            // writes an empty Images element.
            XmlNode imagesParent = logXml.CreateElement("Images");
            for (int i = 0; i < jobInfo.Images.Count; i++)
            {
                XmlNode imageNode = logXml.CreateElement("Image");

                node = logXml.CreateElement("Id");
                node.InnerText = jobInfo.Images[i].Id;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("FileName");
                node.InnerText = jobInfo.Images[i].FileName;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("Type");
                node.InnerText = jobInfo.Images[i].Type;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("ColorSpace");
                node.InnerText = jobInfo.Images[i].ColorSpace;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("Width");
                node.InnerText = jobInfo.Images[i].Width;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("Height");
                node.InnerText = jobInfo.Images[i].Height;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("MediaUsagePerImage");
                node.InnerText = jobInfo.Images[i].MediaUsagePerImage;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("InkUsagePerImage");
                node.InnerText = jobInfo.Images[i].InkUsagePerImage;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("UserID");
                node.InnerText = jobInfo.Images[i].UserId;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("PDFFormat");
                node.InnerText = jobInfo.Images[i].PDFFormat;
                imageNode.AppendChild(node);

                node = logXml.CreateElement("EmbeddedOutputIntent");
                node.InnerText = jobInfo.Images[i].EmbeddedOutputIntent;
                imageNode.AppendChild(node);

                // Standard groups the profile and colour-management settings of this image; its
                // last child is named IccInUse although it is filled from IccSettingsInUse.
                XmlNode processChildotf = logXml.CreateElement("Standard");

                node = logXml.CreateElement("Name");
                node.InnerText = jobInfo.Images[i].Standard.StandardName;
                processChildotf.AppendChild(node);

                node = logXml.CreateElement("ContoneProfil");
                node.InnerText = jobInfo.Images[i].Standard.ContoneProfil;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("DotProfProfil");
                node.InnerText = jobInfo.Images[i].Standard.DotProfProfil;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("IccCahracterizationProfil");
                node.InnerText = jobInfo.Images[i].Standard.IccCahracterizationProfil;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("MxProfileInUse");
                node.InnerText = jobInfo.Images[i].Standard.MxProfileInUse;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("MxnContoneProfil");
                node.InnerText = jobInfo.Images[i].Standard.MxnContoneProfil;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("MxnDotProfProfil");
                node.InnerText = jobInfo.Images[i].Standard.MxnDotProfProfil;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("MxnIccCahracterizationProfil");
                node.InnerText = jobInfo.Images[i].Standard.MxnIccCahracterizationProfil;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("MxnProfileInUse");
                node.InnerText = jobInfo.Images[i].Standard.MxnProfileInUse;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("Engine");
                node.InnerText = jobInfo.Images[i].Standard.Engine;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("InputProfile");
                node.InnerText = jobInfo.Images[i].Standard.InputProfile;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("OutputProfile");
                node.InnerText = jobInfo.Images[i].Standard.OutputProfile;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("RenderingIntent");
                node.InnerText = jobInfo.Images[i].Standard.RenderingIntent;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("UseEmbededIcc");
                node.InnerText = jobInfo.Images[i].Standard.UseEmbededIcc;
                processChildotf.AppendChild(node);


                node = logXml.CreateElement("IccInUse");
                node.InnerText = jobInfo.Images[i].Standard.IccSettingsInUse;
                processChildotf.AppendChild(node);

                imageNode.AppendChild(processChildotf);
                imagesParent.AppendChild(imageNode);
            }
            jobNode.AppendChild(imagesParent);

            // Messages are written the same way, each as a State and MessageText pair; an empty
            // list gives an empty Messages element.
            XmlNode messagesParent = logXml.CreateElement("Messages");
            for (int i = 0; i < jobInfo.Messages.Count; i++)
            {
                XmlNode message = logXml.CreateElement("Message");

                node = logXml.CreateElement("State");
                node.InnerText = jobInfo.Messages[i].State;
                message.AppendChild(node);

                node = logXml.CreateElement("MessageText");
                node.InnerText = jobInfo.Messages[i].MessageText;
                message.AppendChild(node);

                messagesParent.AppendChild(message);
            }
            jobNode.AppendChild(messagesParent);

            logXml.DocumentElement.AppendChild(jobNode);
        }

        /// <summary>
        /// Rotates the log by entry count: once the number of /Log/Job elements reaches
        /// LoggerMaxNumberOfEntries, the whole file is moved to the next free numbered name when
        /// backups are enabled, or deleted. With a maximum of 100, a file holding 100 entries is
        /// rotated and the next AddJobLogEntry starts an empty file through CheckFile. Parse,
        /// XPath, argument and IO errors are all swallowed.
        /// </summary>
        private void CountCleanup()
        {

            string logFileName = string.Empty;

            if (CheckFile(out logFileName))
            {
                XmlDocument doc = new XmlDocument();

                try
                {
                    doc.Load(logFileName);


                    XmlNodeList nl = doc.SelectNodes("/Log/Job");

                    if (nl != null && nl.Count >= _systemDefaults.LoggerMaxNumberOfEntries)
                    {
                        if (_systemDefaults.LoggerEnableBackup)
                        {
                            File.Move(logFileName, NextAvailableFilename(logFileName));
                        }
                        else
                        {
                            File.Delete(logFileName);
                        }
                    }
                }
                catch (System.Xml.XmlException) { }
                catch (System.Xml.XPath.XPathException) { }
                catch (ArgumentException) { }
                catch { }
            }
        }

        /// <summary>
        /// Rotates the log by age. Hours and Days look for any entry older than the limit, while
        /// Weeks and Months compare the file's creation time with now; any other unit leaves move
        /// false.
        /// </summary>
        private void TimeCleanup()
        {
            string logFileName = string.Empty;
            if (CheckFile(out logFileName))
            {
                bool move = false;

                DateTime creationTime = File.GetCreationTime(logFileName);

                switch (_systemDefaults.LoggerTimeUnits)
                {
                    case TimeUnits.Hours:
                        move = ExistsOldEntryInLog(logFileName, _systemDefaults.LoggerTime);
                        break;
                    case TimeUnits.Days:
                        // Days are converted to hours for ExistsOldEntryInLog, e.g. LoggerTime 3
                        // gives a 72-hour limit.
                        move = ExistsOldEntryInLog(logFileName, _systemDefaults.LoggerTime * 24);
                        break;
                    case TimeUnits.Weeks:
                        // Rotates when the creation date and today fall in different week numbers,
                        // counted in the current culture's calendar with weeks starting on Monday
                        // and the first full week as week 1.
                        move = (CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(creationTime, CalendarWeekRule.FirstFullWeek, DayOfWeek.Monday) != CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstFullWeek, DayOfWeek.Monday));
                        break;
                    case TimeUnits.Months:
                        // Only the month numbers of the creation date and today are compared.
                        move = (creationTime.Month != (DateTime.Now.Month));
                        break;
                }
                if (move)
                {
                    try
                    {
                        if (_systemDefaults.LoggerEnableBackup)
                        {
                            // NextAvailableFilename receives the existing log path, so it returns
                            // a numbered name such as "ColorProofLog (1).xml" in the same folder.
                            File.Move(logFileName, NextAvailableFilename(logFileName));
                        }
                        else
                        {
                            File.Delete(logFileName);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Returns true at the first Job whose Time attribute lies more than timeHours before now.
        /// Any failure, such as a missing attribute or an unparseable date, ends the scan and
        /// yields false, as does a log with no Job elements.
        /// </summary>
        private static bool ExistsOldEntryInLog(string logFilePath, int timeHours)
        {
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(logFilePath);
                XmlNodeList nodeList = doc.SelectNodes("/Log/Job");
                for (int i = 0; i < nodeList.Count; i++)
                {
                    DateTime entryDate = DateTime.Parse(nodeList[i].Attributes["Time"].Value);
                    TimeSpan span = DateTime.Now - entryDate;
                    TimeSpan maxSapn = new TimeSpan(timeHours, 0, 0);

                    if (span > maxSapn)
                    {
                        return true;
                    }
                }
            }
            catch (System.Xml.XmlException) { }
            catch (System.Xml.XPath.XPathException) { }
            catch (ArgumentException) { }
            catch { }

            return false;
        }

        /// <summary>
        /// Returns path unchanged if no such file exists; otherwise builds a pattern by inserting "
        /// ({0})" before the last occurrence of the extension, e.g. "Logs\ColorProofLog.xml"
        /// becomes "Logs\ColorProofLog ({0}).xml", and lets GetNextFilename pick the index.
        /// </summary>
        private static string NextAvailableFilename(string path)
        {

            // Short-cut if already available
            if (!File.Exists(path)) return path;

            // If path has extension then insert the number pattern just before the extension and return next filename
            if (Path.HasExtension(path)) return GetNextFilename(path.Insert(path.LastIndexOf(Path.GetExtension(path)), numberPattern));

            // Otherwise just append the pattern to the path and return next filename
            return GetNextFilename(path + numberPattern);
        }

        /// <summary>
        /// Finds a free index by doubling and then bisecting, which assumes the existing numbered
        /// files run without gaps from 1. With indices 1 to 3 present: 1 exists, so min=1 and
        /// max=2; 2 exists, so min=2 and max=4; 4 is free; pivot 3 exists, so min=3; max is now
        /// min+1 and index 4 is returned.
        /// </summary>
        private static string GetNextFilename(string pattern)
        {
            string tmp = string.Format(pattern, 1);
            // A pattern without a {0} placeholder formats to itself and could never yield a new
            // name, so it is rejected.
            if (tmp == pattern) throw new ArgumentException("The pattern must include an index place-holder", "pattern");

            if (!File.Exists(tmp)) return tmp; // short-circuit if no matches

            int min = 1, max = 2; // min is inclusive, max is exclusive/untested

            while (File.Exists(string.Format(pattern, max)))
            {
                min = max;
                max *= 2;
            }

            // Invariant: index min exists and index max does not; the loop narrows them until they
            // are adjacent, which makes max the first free index.
            while (max != min + 1)
            {
                int pivot = (max + min) / 2;
                if (File.Exists(string.Format(pattern, pivot)))
                    min = pivot;
                else
                    max = pivot;
            }

            return string.Format(pattern, max);
        }
        #endregion
    }
}
