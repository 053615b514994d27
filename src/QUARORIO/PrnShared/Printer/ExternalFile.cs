/*
 * Wraps an external file identifier so XmlSerializer can read and write it as the element's text.
 * Writing takes the identifier's ToString output, and reading builds a new ExternalFileId from the
 * text. Code can also build one from a Guid or a string.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.BasicTools.ExternalFiles;

namespace QUARORIO.PrnShared.Printer
{
    public class ExternalFile : QUARORIO.PrnShared.Api.Capabilities.ICapExternalFile
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one chains to the Guid
        /// constructor.
        /// </summary>
        public ExternalFile(): this(System.Guid.Empty) { }

        public ExternalFile(System.Guid guid)
        {
            _id = new ExternalFileId(guid);
        }

        public ExternalFile(System.String file)
        {
            _id = new ExternalFileId(file);
        }

        /// <summary>
        /// XmlSerializer sees only this property because Id is ignored, so the identifier makes its
        /// round trip through ToString and the string constructor.
        /// </summary>
        [XmlText(Type=typeof(string))]
        public string SerializationContent
        {
            get { return _id.ToString(); }
            set { 
                _id = new ExternalFileId(value);
            }
        }

        #region ICapExternalFile Members

        IExternalFileId _id;

        [XmlIgnore]
        public IExternalFileId Id { get { return _id; } }
        
        #endregion
    }
}
