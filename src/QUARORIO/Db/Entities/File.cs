/*
 * Holds plain data classes for files that a hotfolder tracks: File carries the ID and FileStatus
 * that every kind shares, and each subclass adds the fields one step needs, such as paths,
 * timestamps, post actions or combine parameters. HFCombineFileCollection turns a list of
 * HFCombineFile entries into one XML document by having each entry write its own File element,
 * with its raw parameter XML and its status as a fixed integer code. ResetFileTypeFlag edits that
 * parameter XML in place.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

using QUARORIO.CPTypes.DB;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.States;
using BasicTools.Logging;

namespace QUARORIO.Db.Entities
{
    [ComVisible(false)]
    [LogAttribute("DbFile")]
    public class File
    {
        public Guid id;
        public FileStatus stat;
    }
    public class CpFile : File
    {
        public string HotfolderPath;
    }
    public class HFRegisterFile : File
    {
        public Guid HotfolderID;
        public string RoundSwitch;
        public DateTime Created;
        public DateTime LastModified;
        public string URL;
    }

    public class HFCombineFileCollection : System.Collections.Generic.List<HFCombineFile>
    {
        /// <summary>
        /// Returns the document produced by XmlTextWriterString, with one File element per entry
        /// inside a Files root. An empty collection gives an empty Files element.
        /// </summary>
        public string GetXml()
        {
            XmlTextWriterString xmlWriter = new XmlTextWriterString();
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Files");

            // Entries are written in list order, each as one File element inside Files.
            this.ForEach(delegate(HFCombineFile file)
            {
                file.WriteParamsToXml(xmlWriter);
            });

            xmlWriter.WriteEndElement(); // WriteEndElement for "Files" 
            xmlWriter.WriteEndDocument();
            // The writer is closed before GetXml reads the finished text.
            xmlWriter.Close();
            return xmlWriter.GetXml();
        }
    }
    public class HFPostActionFile : File
    {
        public string FilePathName;
        public string PostAction;
        public string PostActionTime;
    }
    
    public class HFCombineFile : File
    {
        public string filePathName;
        public string paramsStr;
        public Guid? typeID;

        /// <summary>
        /// paramsStr is written raw with no escaping, so it must already be well-formed XML or the
        /// document becomes invalid.
        /// </summary>
        public void WriteParamsToXml(XmlTextWriterString writer)
        {
            writer.WriteStartElement("File");

            // Guid.ToString gives the hyphenated 36-character form.
            writer.WriteElementString("ID", this.id.ToString());
            writer.WriteElementString("FilePathName", this.filePathName);
            if (!string.IsNullOrEmpty(paramsStr))
            {
                // The raw parameters sit between FilePathName and Status, so each File element is
                // ordered ID, FilePathName, parameters, Status.
                writer.WriteRaw(paramsStr);
            }
            // Status is written as a number from GetIntFromFileStatus, not as the enum name.
            var status = GetIntFromFileStatus(this.stat);
            writer.WriteElementString("Status", status.ToString());

            writer.WriteEndElement(); // WriteEndElement for "File" 
        }

        /// <summary>
        /// Sets Properties/fileTypeFlag to 1. Unparseable XML or a missing node leaves paramsStr
        /// unchanged.
        /// </summary>
        public void ResetFileTypeFlag()
        {
            if (string.IsNullOrEmpty(paramsStr))
                return;
            // Only these four exception types are swallowed; any other exception still reaches the
            // caller.
            try
            {
                XmlDocument doc = new XmlDocument();
                // LoadXml throws XmlException for text that is not well-formed; it is caught below
                // and leaves paramsStr as it was.
                doc.LoadXml(this.paramsStr);

                // The path is relative to the document node, so it matches only when the root
                // element is Properties.
                XmlNode flag = doc.SelectSingleNode("Properties/fileTypeFlag");
                if (flag == null)
                    return;
                // Setting InnerXml replaces whatever the flag held, so for example 0 becomes 1.
                flag.InnerXml = "1";
                // paramsStr is rebuilt from the parsed document, so its whitespace and formatting
                // can differ from the input even though only the flag changed.
                this.paramsStr = doc.InnerXml;
            }
            catch (FormatException) { }
            catch (ArgumentNullException) { }
            catch (OverflowException) { }
            catch (XmlException) { }
        }

        /// <summary>
        /// Example: KEEP gives 5 and PRINT gives 9; the codes follow the case order from 0 to 10.
        /// </summary>
        private int GetIntFromFileStatus(FileStatus stat)
        {
            // Any status without a case falls back to 6, the same code that COMPLETE gets.
            int ret = 6;
            switch (stat)
            {
                case FileStatus.ACQUIRE:
                    ret = 0;
                    break;
                case FileStatus.REJECTTED:
                    ret = 1;
                    break;
                case FileStatus.ERRDELETE:
                    ret = 2;
                    break;
                case FileStatus.ERRKEEP:
                    ret = 3;
                    break;
                case FileStatus.DELETE:
                    ret = 4;
                    break;
                case FileStatus.KEEP:
                    ret = 5;
                    break;
                case FileStatus.COMPLETE:
                    ret = 6;
                    break;
                case FileStatus.PRINTING_DELETE:
                    ret = 7;
                    break;
                case FileStatus.PRINTING_KEEP:
                    ret = 8;
                    break;
                case FileStatus.PRINT:
                    ret = 9;
                    break;
                case FileStatus.ERRDEFERRED:
                    ret = 10;
                    break;

            }
            return ret;
        }
    }
}
