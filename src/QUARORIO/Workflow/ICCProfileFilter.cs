/*
 * Describes one ICC-profile filter entry: profile file, profile name, rendering intent, checksum
 * and ID. A zero checksum, which is the default, is what the workflow filter validator reports as
 * a missing checksum.
 */
using System;
using QUARORIO.CPTypes.Types;
using System.Runtime.InteropServices;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Workflow
{
    [Serializable]
    [ComVisible(false)]
    public class ICCProfileFilter : QUARORIO.Types.IICCProfileFilter, IElement
    {
        #region Public Properties
        /// <summary>
        /// XmlIgnore leaves the ID out of XML, so each new or deserialized instance gets a fresh
        /// GUID from the field initializer.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public String ICCProfileFile
        {
            get { return _iccProfileFile; }
            set { _iccProfileFile = value; }
        }

        public ICCRenderingIntent RenderingIntent
        {
            get { return _renderingIntent; }
            set { _renderingIntent = value; }
        }

        public UInt64 CheckSum
        {
            get { return _checkSum; }
            set { _checkSum = value; }
        }

        public String ICCProfileName
        {
            get { return _iccProfileName; }
            set { _iccProfileName = value; }
        }
        #endregion

        #region Private members

        Guid _id = Guid.NewGuid();
        String _iccProfileFile = String.Empty;
        String _iccProfileName = String.Empty;
        ICCRenderingIntent _renderingIntent;
        UInt64 _checkSum;

        #endregion

        #region Constructors

        public ICCProfileFilter()
        {
        }

        /// <summary>
        /// The ID is not copied, so a copy gets its own new ID while its other four values match
        /// the source.
        /// </summary>
        public ICCProfileFilter(QUARORIO.Types.IICCProfileFilter source)
        {
            ICCProfileFile = source.ICCProfileFile;
            RenderingIntent = source.RenderingIntent;
            CheckSum = source.CheckSum;
            ICCProfileName = source.ICCProfileName;
        }

        #endregion
    }
}
