/*
 * Extends SourceImageDescription with an XMP string, under the XmlSerializer root name
 * SourceImageDescription. The plain XMP property is ignored by the serializer; XMPSer carries the
 * same field as an XMPData element wrapped in SubXmlString.
 */
using System;
using QUARORIO.Caching.Interfaces;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;
using System.Xml;
using QUARORIO.CPTypes.SpotColors;

namespace QUARORIO.Caching.JobElements
{
    [Serializable]
    [XmlRoot("SourceImageDescription")]
    public class XMPSourceImageDescription : SourceImageDescription, IXMPSourceImageDescription
    {
        #region Private Members
        private string _XMP = string.Empty;
        #endregion

        public XMPSourceImageDescription()
        { }
        public XMPSourceImageDescription(string xmp, SourceImageDescription src):base(src)
        {
            _XMP = xmp;
        }
        public XMPSourceImageDescription(IXMPSourceImageDescription src):base(src)
        {
            _XMP = src.XMP;
        }
        #region IXMPSourceImageDescription Members

        [XmlIgnore]
        public string XMP
        {
            get
            {
                return _XMP;
            }
            set
            {
                _XMP = value;
            }
        }
        /// <summary>
        /// The serializer goes through this property: its getter builds a fresh wrapper from the
        /// field on every write, and its setter copies SubXml back into the field on read.
        /// </summary>
        [XmlElement("XMPData")]
        public SubXmlString XMPSer
        {
            get
            {
                return new SubXmlString(_XMP);
            }
            set
            {
                // A null value here throws NullReferenceException; when no XMPData element is
                // present the setter is not called, so _XMP keeps its empty default.
                _XMP = value.SubXml;
            }
        }
        #endregion
    }
}
