/*
 * Holds one page's identifier, sizes, proof style and linked hardware page settings. When it is
 * updated from CP05 job XML, it converts the page size from inches to millimetres once.
 */
using System;
using System.Xml;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common.CpAction
{
    [System.Xml.Serialization.XmlType(TypeName = "Pages")]
    public class CpPage: IcpPage, Icp05JobXmlUser
    {
        private Guid _pageId;
        private PageSize _pageSize;
        private PageSize _jobSize;
        private ProofType _proofType;
        private IcpPrintJobPageHwSettings _hwPageSettings;
        /// <summary>
        /// Set by the first UpdateFrom call whatever the unit, so the size is converted at most
        /// once and only on that first call.
        /// </summary>
        private bool _isUnitMmSet = false;

        [System.Xml.Serialization.XmlElement(ElementName = "pageID")]
        public Guid PageID {
            get { return _pageId; }
            set { _pageId = value; }
        }

        #region IcpPage Members

        public PageSize Size {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        public PageSize JobSize {
            get { return _jobSize; }
            set { _jobSize = value; }
        }

        /// <summary>
        /// Not read from XML; the print job links each page to its hardware page settings by index
        /// after reading.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IcpPrintJobPageHwSettings HwPageSettings 
        {
            get
            {
                return _hwPageSettings;
            }
            set
            {
                _hwPageSettings = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ProofType ProofStyle {
            get { return _proofType; }
            set {
                _proofType = value;
            }
        }
        #endregion

        #region Icp05JobXmlUser Members

        public void UpdateFrom(ICp05PrintJobXml cp05SpreadSettings)
        {
            if (cp05SpreadSettings.PageSizeUnit == QUARORIO.BasicTypes.Types.LengthUnit.inch && !_isUnitMmSet)
            {
                // 25.4 mm per inch, so a width of 8.5 becomes 215.9.
                _pageSize.width *= 25.4;
                _pageSize.height *= 25.4;
            }
            _isUnitMmSet = true;
        }

        #endregion
    }
}
