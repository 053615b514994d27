using System;
using System.Xml;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.RemoteProofing
{
    /// <summary>
    /// Store data about new jobs that have been found in a FTP hotfolder.
    /// </summary>
    public class JobInFTPHotfolder
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public JobInFTPHotfolder()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID of the file found in hotfolder.</param>
        /// <param name="fileName">File name of the file found in hotfolder.</param>
        /// <param name="lastModified">Last modified date of the file found in hotfolder.</param>
        /// <param name="size">Size of the file found in hotfolder.</param>
        public JobInFTPHotfolder(Guid id, string fileName, DateTime lastModified, long size)
        {
            ID = id;
            FileName = fileName;
            LastModified = lastModified;
            Size = size;
        }
        #endregion

        #region Properties

        /// <summary>
        /// ID of the file found in hotfolder.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// File name of the file found in hotfolder.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Last modified date of the file found in hotfolder.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Size of the file found in hotfolder.
        /// </summary>
        public long Size { get; set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Load job found in ftp hotfolder from XML string.
        /// </summary>
        /// <param name="xml">XML string to deserialize from.</param>
        public void SetXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            // XmlDocument.SelectSingleNode returns null for a missing element, so any absent field
            // ends in NullReferenceException. No element is optional.
            XmlNode idNode = doc.SelectSingleNode("JobInFTPHotfolder/ID");
            this.ID = new Guid(idNode.InnerText);

            XmlNode fileNameNode = doc.SelectSingleNode("JobInFTPHotfolder/FileName");
            this.FileName = fileNameNode.InnerText;

            XmlNode lastModifiedNode = doc.SelectSingleNode("JobInFTPHotfolder/LastModified");
            // The text is parsed with the current culture, matching how GetXml writes it. Data
            // written under one culture may fail or be misread under another, for example with day
            // and month swapped.
            this.LastModified = DateTime.Parse(lastModifiedNode.InnerText);

            XmlNode sizeNode = doc.SelectSingleNode("JobInFTPHotfolder/Size");
            this.Size = long.Parse(sizeNode.InnerText);
        }

        /// <summary>
        /// Serialize job found in ftp hotfolder to XML string.
        /// </summary>
        /// <returns>Serialize XML as string.</returns>
        public string GetXml()
        {
            string xmlString = string.Empty;
            XmlTextWriterString xtw = new XmlTextWriterString();
            xtw.WriteStartDocument();

            xtw.WriteStartElement("JobInFTPHotfolder");

            xtw.WriteElementString("ID", this.ID.ToString());
            xtw.WriteElementString("FileName", this.FileName);
            // ToString() writes no fractional seconds and no DateTimeKind, so 10:15:30.750 reads
            // back as 10:15:30 with kind Unspecified.
            xtw.WriteElementString("LastModified", this.LastModified.ToString());
            xtw.WriteElementString("Size", this.Size.ToString());

            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Close();

            xmlString = xtw.GetXml();

            return xmlString;
        }
        #endregion
    }
}
