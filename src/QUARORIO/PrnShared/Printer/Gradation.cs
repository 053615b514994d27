/*
 * One gradation entry: pos and matte travel as XML attributes, and the file identifier travels as
 * the element text, rebuilt as an ExternalFileId whenever XmlSerializer assigns that text.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.BasicTools.ExternalFiles;
using System;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Printer
{
    public class Gradation : QUARORIO.PrnShared.Api.Capabilities.ICapGradation
    {
        #region ICapGradation Members

        int _pos;
        bool _matte;

        [XmlAttribute(AttributeName="pos")]
        public int Position { get { return _pos; } set { _pos = value; } }

        [XmlAttribute(AttributeName="matte")]
        public bool Matte { get { return _matte; } set { _matte = value; } }

        [XmlText(Type=typeof(string))]
        public string SerializationContent
        {
            get { return _id.ToString(); }
            set
            {
                _id = new ExternalFileId(value);
            }
        }

        /// <summary>
        /// No constructor sets this, so it stays null until SerializationContent is assigned.
        /// </summary>
        IExternalFileId _id;

        [XmlIgnore]
        public IExternalFileId Id { get { return _id; } }
        
        #endregion
    }
}
