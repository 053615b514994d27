/*
 * Holds the settings for a mark: an ID, a line thickness and four sizes named A to D, each a
 * double. Each value is written to XML under a lowercase element name inside a MarkDescription
 * root. The parameterless constructor, which XML deserialization also needs, sets a thickness of
 * 1.0 and sizes of 0.0, 2.0, 6.0 and 5.0, and any elements present in the XML then overwrite
 * these. The second constructor copies every value, ID included, from another IMarkDescription.
 */
using QUARORIO.Caching.Interfaces;
using System;
using System.Xml.Serialization;

namespace QUARORIO.Caching.JobElements
{
    [XmlRoot("MarkDescription")]
    [Serializable()]
    public class MarkDescripiton : QUARORIO.CP.Proxy.SyncItemBase, IMarkDescription
    {
        #region Member
        protected System.Guid _id;
        protected double _lineThickness;
        protected double _aSize;
        protected double _bSize;
        protected double _cSize;
        protected double _dSize;
        #endregion

        #region Concrete
        public MarkDescripiton()
        {
            _id = Guid.Empty;
            _lineThickness = 1.0;
            _aSize = 0.0;
            _bSize = 2.0;
            _cSize = 6.0;
            _dSize = 5.0;
        }

        /// <summary>
        /// Copies field by field, and since all fields are value types, the new description is
        /// independent of defaultDesc afterwards; values are taken as they are, with no range
        /// checks.
        /// </summary>
        public MarkDescripiton(IMarkDescription defaultDesc)
        {
            _id = defaultDesc.ID;
            _lineThickness = defaultDesc.LineThickness;
            _aSize = defaultDesc.SizeA;
            _bSize = defaultDesc.SizeB;
            _cSize = defaultDesc.SizeC;
            _dSize = defaultDesc.SizeD;
        }
        #endregion

        #region IMarkDescription Members

        /// <summary>
        /// ID has no XmlElement attribute, so XmlSerializer writes it under its property name.
        /// </summary>
        public Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [XmlElement("lineThickness")]
        public double LineThickness
        {
            get
            {
                return _lineThickness;
            }
            set
            {
                _lineThickness = value;
            }
        }

        [XmlElement("aSize")]
        public double SizeA
        {
            get
            {
                return _aSize;
            }
            set
            {
                _aSize = value;
            }
        }

        [XmlElement("bSize")]
        public double SizeB
        {
            get
            {
                return _bSize;
            }
            set
            {
                _bSize = value;
            }
        }

        [XmlElement("cSize")]
        public double SizeC
        {
            get
            {
                return _cSize;
            }
            set
            {
                _cSize = value;
            }
        }

        [XmlElement("dSize")]
        public double SizeD
        {
            get
            {
                return _dSize;
            }
            set
            {
                _dSize = value;
            }
        }

        #endregion
    }
}
