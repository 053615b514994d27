/*
 * Holds the state of one FTP file upload: identity, source file, target, status, progress, speed,
 * cancellation flag, log lines and completion time. One constructor checks the identity and path,
 * a private copy constructor backs Clone, and the public parameterless one lets XmlSerializer
 * create an instance before calling ReadXml. WriteXml stores only part of the state as flat child
 * elements, and ReadXml reads those same element names back. Fields not stored are reset on read:
 * progress is set to 100, speed to NaN, and the log list starts empty.
 */
namespace QUARORIO.ExportImport.FTP
{
    using System;
    using System.Collections.Generic;

    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.ExportImport;
    using QUARORIO.CPTypes.Interfaces.ExportImport;
    using global::BasicTools.Logging;

    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class FtpUploadTask : IFtpUploadTask, ICloneable, IXmlSerializable
    {
        #region Fields
       
        private Guid _id;
        private Guid _remoteSiteId;
        private string _filePath;
        private double _fileSize;
        private string _targetAddress;
        private string _message;
        private List<string> _logMessages;
        private FtpUploadStatus _ftpUploadStatus;
        private int _progressPercent;
        private double _uploadSpeed;
        private bool _isCancelled;
        /// <summary>
        /// Starts at DateTime.MaxValue rather than the zero date, and keeps that value until a
        /// caller or ReadXml assigns a time.
        /// </summary>
        private DateTime _completedTime = DateTime.MaxValue;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every field at its default and the log list null until ReadXml assigns it;
        /// XmlSerializer needs a public parameterless constructor on IXmlSerializable types.
        /// </summary>
        public FtpUploadTask()
        { }

        public FtpUploadTask(Guid id, Guid remoteSiteId, string filePath, string targetAddress)
        {
            // Only the id and the path are checked; remoteSiteId and targetAddress are stored as
            // given, even when empty or null.
            if(id == Guid.Empty)
            {
                throw new ArgumentException();
            }
            if (string.IsNullOrEmpty(filePath))
            {
                // Thrown for an empty path as well as a null one.
                throw new ArgumentNullException();
            }
            this._id = id;
            this._remoteSiteId = remoteSiteId;
            this._filePath = filePath;
            this._targetAddress = targetAddress;
            // The log list is created here, so tasks built with this constructor start with an
            // empty, non-null list.
            this._logMessages = new List<string>();
        }       

        /// <summary>
        /// Copies every field, including those WriteXml leaves out, so a clone keeps live progress,
        /// speed and cancellation state.
        /// </summary>
        private FtpUploadTask(FtpUploadTask ftpUploadTask)
        {
            this._id = ftpUploadTask.ID;
            this._remoteSiteId = ftpUploadTask.RemoteSiteID;
            this._filePath = ftpUploadTask.FilePath;
            this._fileSize = ftpUploadTask.FileSize;
            this._targetAddress = ftpUploadTask.TargetAddress;
            this._message = ftpUploadTask.Message;
            // Copies the source's entries into a new list, so adding to the clone's log does not
            // change the original's.
            this._logMessages = new List<string>(ftpUploadTask.LogMessages);
            this._ftpUploadStatus = ftpUploadTask.FtpUploadStatus;
            this._progressPercent = ftpUploadTask.ProgressPercent;
            this._uploadSpeed = ftpUploadTask.UploadSpeed;
            this._isCancelled = ftpUploadTask.IsCancelled;
            this._completedTime = ftpUploadTask.CompletedTime;            
        }

        #endregion

        #region Properties

        public Guid ID
        {
            get
            {
                return this._id;
            }
        }

        public Guid RemoteSiteID
        {
            get
            {
                return this._remoteSiteId;
            }
        }       

        public string Message
        {
            get
            {
                return this._message;
            }
            set
            {
                this._message = value;
            }
        }

        /// <summary>
        /// Returns the task's own list rather than a copy, so callers append log lines to this task
        /// directly.
        /// </summary>
        public IList<string> LogMessages
        {
            get
            {
                return this._logMessages;
            }
        }

        public FtpUploadStatus FtpUploadStatus
        {
            get
            {
                return this._ftpUploadStatus;
            }
            set
            {
                this._ftpUploadStatus = value;
            }
        }

        public string FilePath
        {
            get
            {
                return this._filePath;
            }
            set
            {
                this._filePath = value;
            }
        }

        public double FileSize
        {
            get
            {
                return this._fileSize;
            }
            set
            {
                this._fileSize = value;
            }
        }

        public string TargetAddress
        {
            get
            {
                return this._targetAddress;
            }
        }

        public int ProgressPercent
        {
            get
            {
                return this._progressPercent;
            }
            set 
            {
                this._progressPercent = value;
            }
        }

        public double UploadSpeed
        {
            get
            {
                return this._uploadSpeed;
            }
            set
            {
                this._uploadSpeed = value;
            }
        }

        public bool IsCancelled
        {
            get
            {
                return this._isCancelled;
            }
            set
            {
                this._isCancelled = value;
            }
        }

        public DateTime CompletedTime
        {
            get
            {
                return this._completedTime;
            }
            set
            {
                this._completedTime = value;
            }
        }

        #endregion

        /// <summary>
        /// Builds the copy with the private copy constructor, so the result shares no list with
        /// this task.
        /// </summary>
        public object Clone()
        {
            return new FtpUploadTask(this);
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // ReadNode consumes the current element and everything under it, moving the reader
            // past it.
            XmlNode xmlNode = xmlDocument.ReadNode(reader);

            // Only XPathException is caught and logged; a malformed Guid, number or date, or a
            // missing element, raises a different exception that reaches the caller.
            try
            {
                this._id = new Guid(xmlNode.SelectSingleNode("/ID").InnerText);
                this._remoteSiteId = new Guid(xmlNode.SelectSingleNode("/RemoteSiteID").InnerText);
                this._filePath = xmlNode.SelectSingleNode("/FilePath").InnerText;
                this._fileSize = XmlConvert.ToDouble(xmlNode.SelectSingleNode("/FileSize").InnerText);
                // The element name matches the one WriteXml writes, so values written by WriteXml
                // read back.
                this._targetAddress = xmlNode.SelectSingleNode("/TargetAdress").InnerText;
                this._message = xmlNode.SelectSingleNode("/Message").InnerText;
                // Log lines are not stored, so each read starts with an empty list.
                this._logMessages = new List<string>();

                this._ftpUploadStatus = (FtpUploadStatus)Enum.Parse(typeof(FtpUploadStatus), xmlNode.SelectSingleNode("/UploadStatus").InnerText);
                // Progress and speed are not stored either: progress comes back as 100 and speed
                // as NaN whatever they were when written.
                this._progressPercent = 100;
                this._uploadSpeed = Double.NaN;
                this._completedTime = DateTime.Parse(xmlNode.SelectSingleNode("/CompletedTime").InnerText);
            }
            catch (System.Xml.XPath.XPathException ex)
            {
                // A failure here is only logged, so fields assigned before the failing step keep
                // their new values while the rest keep their old ones.
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Writes eight child elements under the element the serializer has already opened;
        /// LogMessages, ProgressPercent, UploadSpeed and IsCancelled are left out.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ID");
            writer.WriteValue(this._id.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("RemoteSiteID");
            writer.WriteValue(this._remoteSiteId.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("FilePath");
            writer.WriteValue(this._filePath);
            writer.WriteEndElement();
            writer.WriteStartElement("FileSize");
            writer.WriteValue(this._fileSize);
            writer.WriteEndElement();
            writer.WriteStartElement("TargetAdress");
            writer.WriteValue(this._targetAddress);
            writer.WriteEndElement();
            writer.WriteStartElement("Message");
            writer.WriteValue(this._message);
            writer.WriteEndElement();
            writer.WriteStartElement("UploadStatus");
            // The status is written as its enum name, which Enum.Parse in ReadXml turns back into
            // the value.
            writer.WriteValue(this._ftpUploadStatus.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("CompletedTime");
            // A CompletedTime still at DateTime.MaxValue is written as that maximum date and read
            // back by DateTime.Parse.
            writer.WriteValue(this._completedTime);
            writer.WriteEndElement();
        }

        #endregion
    }
}
