/*
 * Parses an XML list of File elements into FileImage entries, each holding a file ID and a page
 * number string. FileImageCollection walks consecutive File siblings and keeps only the entries
 * that load; callers can then enumerate them.
 */
using System;
using BasicTools;
using System.Xml;
using QUARORIO.BasicTypes.Types;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Trace = System.Diagnostics.Trace;

namespace QUARORIO.Db
{
    [ComVisible(false)]
    public class FileImage
    {
        private Guid _fileID = Guid.Empty;
        private string _filePageNo = "";

        public Guid FileID
        {
            get { return _fileID; }
        }
        public string FilePageNo
        {
            get { return _filePageNo; }
        }

        /// <summary>
        /// FileID must hold a GUID. If an XmlException occurs, it is traced and false is returned,
        /// so the collection drops the entry.
        /// </summary>
        public bool LoadFromXML(XmlNode baseNode)
        {
            try
            {
                _fileID = XmlConvert.ToGuid(Tools.XML.XmlTool.ReadXmlNode(baseNode, "FileID"));
                _filePageNo = Tools.XML.XmlTool.GetXmlNodeString(baseNode, "FilePageNo");
            }
            catch (XmlException e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "LoadFromXML", e.Message));
                return false;
            }

            return true;
        }
    }

    [ComVisible(false)]
    public class FileImageCollection :
                System.Collections.IEnumerable,
                System.Collections.Generic.IEnumerable<FileImage>
    {
        private readonly List<FileImage> _data = new List<FileImage>();

        /// <summary>
        /// Finds the first File element, then takes following siblings while they are named File.
        /// </summary>
        public FileImageCollection(string strXml)
        {
            XmlDocument xmlDocS = new XmlDocument();
            xmlDocS.LoadXml(strXml);

            XmlElement docElem = xmlDocS.DocumentElement;

            XmlNode fileNode =
                Tools.XML.XmlTool.GetXmlNode(docElem, "File");
            // If there is no File element, the collection stays empty.
            if (fileNode == null) return;

            do
            {
                FileImage file = new FileImage();
                if (file.LoadFromXML(fileNode))
                {
                    _data.Add(file);
                }

                // Go on to the next File
                fileNode = fileNode.NextSibling;
            }
            while (fileNode != null && fileNode.Name == "File");  // end of DO loop - end of the Files
        }

        #region IEnumerable Members

        /// <summary>
        /// The enumerators are implemented explicitly, so enumeration works through the interfaces,
        /// for example in foreach.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _data.GetEnumerator();
        }

        #endregion IEnumerable Members

        #region IEnumerable<FileImage> Members

        System.Collections.Generic.IEnumerator<FileImage> System.Collections.Generic.IEnumerable<FileImage>.GetEnumerator()
        {
            return _data.GetEnumerator();
        }
        #endregion IEnumerable<FileImage> Members
    }
}
