/*
 * Keeps a rolling XML log of calibration results in CaliLog.xml under a QUARORIO_Temp folder in
 * the temp directory and returns recent entries on request. WriteCaliLog reads all existing
 * Calibration elements, adds the new one, sorts them by their Date text with CaliNodeComparer,
 * drops the oldest beyond 500 and rewrites the whole file. GetCaliUsageXml reads the same file and
 * returns only entries dated after a given time. Dates are written and parsed with
 * DATE_TIME_FORMAT_WITH_TIME_ZONE, so both methods and the comparer depend on every stored Date
 * matching that format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Logger
{
    public class CalibrationStatisticLogger:ICalibrationStatisticLogger
    {
        private ICPSystem _cpSystem;

        private string _outputPath = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp");
        private string _xmlFileLocation = string.Empty;
        /// <summary>
        /// Minute precision plus UTC offset; two calibrations within the same minute compare as
        /// equal, and since List.Sort is not stable their relative order may change on each
        /// rewrite.
        /// </summary>
        public const string DATE_TIME_FORMAT_WITH_TIME_ZONE = "yyyy-MM-ddTHH:mm zzz";

        public CalibrationStatisticLogger(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _xmlFileLocation = Path.Combine(_outputPath, "CaliLog.xml");
        }

        /// <summary>
        /// Any failure, from a malformed file to a Date that does not parse during sorting, is
        /// logged and leaves the file as it was, because the save is the last step.
        /// </summary>
        public void WriteCaliLog(DateTime date, string printerName, string printerType, string media, 
            string caliSet, string caliSource, string measurementDevice,
            double dEavg, double dEmax, double dLavg, double dLmax, bool successful)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();

                if (File.Exists(_xmlFileLocation))
                {
                    xmlDocument.Load(_xmlFileLocation);
                }

                List<XmlNode> nodes = new List<XmlNode>();
                // When the file is missing the document is empty and this query finds nothing, so
                // the log starts with only the new entry.
                foreach (XmlNode node in xmlDocument.SelectNodes("Log/Calibration"))
                {
                    nodes.Add(node);
                }
                 
                // The four statistics are stored as text rounded to two decimals in the current
                // culture, e.g. 1.236 becomes "1.24", or "1,24" where the comma is the decimal
                // separator; Successful becomes "True" or "False".
                CaliInfo data = new CaliInfo
                {
                    Date = date,
                    Printer = printerName,
                    PrinterType = printerType,

                    Media = media,
                    CaliSet = caliSet,
                    CaliSource = caliSource,

                    MeasuringDevice = measurementDevice,

                    dEavg = string.Format("{0:0.00}", dEavg),
                    dEmax = string.Format("{0:0.00}", dEmax),

                    dLavg = string.Format("{0:0.00}", dLavg),
                    dLmax = string.Format("{0:0.00}", dLmax),
                    Successful = successful
                };

                AddNewNode(nodes, data);

                CaliNodeComparer comparer = new CaliNodeComparer();
                // Ascending order puts the oldest entries first, which RemoveOldNodes relies on.
                nodes.Sort(comparer);

                RemoveOldNodes(nodes);

                // The nodes come from two different XmlDocument instances; rebuilding the text
                // from each OuterXml avoids importing them into one document.
                string xmlFileContent = MakeXmlFromListOfNodes(nodes);
                xmlDocument.LoadXml(xmlFileContent);
                xmlDocument.Save(_xmlFileLocation);

            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Returns the inner XML of the Calibration entries strictly later than lastGetUsage,
        /// without the Log wrapper. A missing file or any error gives an empty string, and so does
        /// a file with no matching entries, since an empty Log element has no inner XML.
        /// </summary>
        public string GetCaliUsageXml(DateTime lastGetUsage)
        {
            XmlDocument fileXmlContent;
            try
            {
                fileXmlContent = new XmlDocument();

                if (!File.Exists(_xmlFileLocation))
                {
                    return string.Empty;
                }

                fileXmlContent.Load(_xmlFileLocation);

                List<XmlNode> nodes = new List<XmlNode>();
                foreach (XmlNode node in fileXmlContent.SelectNodes("Log/Calibration"))
                {
                    DateTime nodeDateTime = XmlConvert.ToDateTime(node.SelectSingleNode("Date").InnerText, DATE_TIME_FORMAT_WITH_TIME_ZONE);
                    if (nodeDateTime > lastGetUsage)
                    {
                        nodes.Add(node);
                    }
                }

                fileXmlContent.LoadXml(MakeXmlFromListOfNodes(nodes));
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                return string.Empty;
            }
            return fileXmlContent.DocumentElement.InnerXml;
        }

        private  void AddNewNode(List<XmlNode> nodes, CaliInfo data)
        {
            nodes.Add(GetLogXmlNode(data));
        }

        private  void RemoveOldNodes(List<XmlNode> nodes)
        {
            // Caps the list at 500 by removing from the front, e.g. 503 entries lose the three
            // oldest; 500 or fewer are left alone.
            int linesToDelete = nodes.Count - 500;
            if (linesToDelete > 0)
            {
                for (int i = 0; i < linesToDelete; i++)
                {
                    nodes.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// WriteRaw copies each node's markup unchanged inside a new Log root; an empty list gives
        /// just an empty Log element. The StringBuilder-backed writer declares utf-16 encoding and
        /// standalone, which LoadXml accepts when the text is reloaded.
        /// </summary>
        private string MakeXmlFromListOfNodes(List<XmlNode> nodes)
        {
            StringBuilder sb = new StringBuilder();
            
            using(XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartDocument(true);

                writer.WriteStartElement("Log");
                foreach (var node in nodes)
                {
                    writer.WriteRaw(node.OuterXml);
                }
                writer.WriteEndElement();

                writer.WriteEndDocument();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses the fragment in its own document and returns its root Calibration element, which
        /// belongs to that document rather than to the log document.
        /// </summary>
        private XmlNode GetLogXmlNode(CaliInfo data)
        {
            string xmlAsString = GetLogXmlForSingleCali(data);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlAsString);
            return doc.DocumentElement;
        }

        private string GetLogXmlForSingleCali(CaliInfo data)
        {
            StringBuilder xml = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true; //So that it doesn't complain about the Encoding being set to "utf-16" in XmlWriter, when adding to another Xml...
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.CloseOutput = false;

            using (XmlWriter writer = XmlWriter.Create(xml, settings))
            {
                writer.WriteStartElement("Calibration");
                writer.WriteElementString("Date", XmlConvert.ToString(data.Date, CalibrationStatisticLogger.DATE_TIME_FORMAT_WITH_TIME_ZONE));
                
                writer.WriteElementString("Printer", data.Printer);
                writer.WriteElementString("PrinterType", data.PrinterType);

                writer.WriteElementString("Media", data.Media);
                writer.WriteElementString("CaliSet", data.CaliSet);
                writer.WriteElementString("CaliSource", data.CaliSource);

                writer.WriteElementString("MeasuringDevice", data.MeasuringDevice);

                writer.WriteElementString("dEavg", data.dEavg);
                writer.WriteElementString("dEmax", data.dEmax);
                writer.WriteElementString("dLavg", data.dLavg);
                writer.WriteElementString("dLmax", data.dLmax);
                writer.WriteElementString("Successful", data.Successful.ToString());

                writer.WriteEndElement();
            }
            return xml.ToString();
        }
    }

    /// <summary>
    /// Orders Calibration elements by their Date child; a missing Date element or text in another
    /// format makes the comparison throw, which aborts the sort.
    /// </summary>
    public class CaliNodeComparer : IComparer<XmlNode>
    {
        public int Compare(XmlNode x, XmlNode y)
        {
            DateTime xDateTime = XmlConvert.ToDateTime(x.SelectSingleNode("Date").InnerText, CalibrationStatisticLogger.DATE_TIME_FORMAT_WITH_TIME_ZONE);
            DateTime yDateTime = XmlConvert.ToDateTime(y.SelectSingleNode("Date").InnerText, CalibrationStatisticLogger.DATE_TIME_FORMAT_WITH_TIME_ZONE);
            return xDateTime.CompareTo(yDateTime);
        }
    }
}
