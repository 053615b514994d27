/*
 * Holds a record of settings: a database connection string, two feature flags, keywords, and an
 * associated project's id, name and last-change time. It converts that record to and from XML
 * through the static helpers on QUARORIOXmlSerializableAttribute. The properties simply read and
 * write their backing fields. SetXml fills this same instance from a string, GetXml serializes it,
 * and Validate accepts any state.
 */
using System;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.BasicTypes.Interfaces;

using QUARORIO.Tools.XML;
using System.Xml.Serialization;

namespace QUARORIO.CP.Standard
{
    [QUARORIOXmlSerializable(NodeName = "MXN")]
    [XmlRoot("MXN")]
    public class MxnStandardProperties : IMxnStandardProperties, IValidate
    {
        #region Fields

        private string _databaseConnection;
        /// <summary>
        /// UseNextGenProfiles starts out true and UseDotProofProject starts out false, until a
        /// caller or SetXml changes them.
        /// </summary>
        private bool _useNextGenProfiles = true;
        private bool _useDotProofProject = false;
        /// <summary>
        /// Until they are set or loaded, the project id is Guid.Empty, the name is null and the
        /// last-change time is DateTime.MinValue.
        /// </summary>
        private Guid _openColorProjectId = Guid.Empty;
        private string _openColorProjectName = null;
        private string _keywords;
        private DateTime _projectLastChange = DateTime.MinValue;

        #endregion

        #region Properties
        [QUARORIOXmlSerializeProperty]
        public string DatabaseConnection
        {
            get { return _databaseConnection; }
            set { _databaseConnection = value; }
        }
        [QUARORIOXmlSerializeProperty]
        public bool UseNextGenProfiles
        {
            get { return _useNextGenProfiles; }
            set { _useNextGenProfiles = value; }
        }
        [QUARORIOXmlSerializeProperty]
        public bool UseDotProofProject
        {
            get { return _useDotProofProject; }
            set { _useDotProofProject = value; }
        }
        [QUARORIOXmlSerializeProperty]
        public Guid OpenColorProjectId
        {
            get { return _openColorProjectId; }
            set { _openColorProjectId = value; }
        }
        [QUARORIOXmlSerializeProperty]
        public string OpenColorProjectName
        {
            get { return _openColorProjectName; }
            set { _openColorProjectName = value; }
        }
        [QUARORIOXmlSerializeProperty]
        public string Keywords
        {
            get { return _keywords; }
            set { _keywords = value; }
        }
        [QUARORIOXmlSerializeProperty]
        public DateTime OpenColorProjectLastChange
        {
            get { return _projectLastChange; }
            set { _projectLastChange = value; }
        }
        #endregion

        #region IValidate Members

        public bool Validate()
        {
            // Every state passes, including a null connection string.
            return true;
        }

        #endregion

        public bool SetXml(string serXml)
        {
            // A null or empty string counts as success and leaves every current value unchanged.
            if (string.IsNullOrEmpty(serXml))
                return true;

            // The result is the same as FillObject's: false when it fails, otherwise true.
            if (!QUARORIOXmlSerializableAttribute.FillObject(serXml, this))
                return false;

            return true;
        }

        public string GetXml()
        {
            return QUARORIOXmlSerializableAttribute.GetXML(this);
        }
    }
}
