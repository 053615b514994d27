/*
 * Serializable record of the table names used for one combination of paper, quality and
 * optimization level, read from Table elements of the Canon manufacturer XML. PaperId is the only
 * value changed after loading: CnManufacturer.FinalizeDeserialization replaces it with the derived
 * id of the matching paper.
 */
using System;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Canon.Api;

namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot(ElementName = "Table", Namespace = "Canon")]
    public class CnTable : ICnTable
    {
        #region Properties

        /// <summary>
        /// Must equal a paper id read from the same XML for that rewrite to happen; an unmatched id
        /// stays as read.
        /// </summary>
        public Guid PaperId { get { return _paperId; } set { _paperId=value; } }
        public CnQuality Quality { get { return _quality; } set { _quality=value; } }
        public CnOptimizedLevel OptimizedLevel { get { return _optimizedLevel; } set { _optimizedLevel=value; } }

        public string TableInGamma { get { return _tableInGamma; } set { _tableInGamma=value; } }
        public string TableCsc { get { return _tableCsc; } set { _tableCsc=value; } }
        public string TableOutGamma { get { return _tableOutGamma; } set { _tableOutGamma=value; } }
        public string TableRes { get { return _tableRes; } set { _tableRes=value; } }
        public string TableEd { get { return _tableEd; } set { _tableEd=value; } }
        public string TableIndex { get { return _tableIndex; } set { _tableIndex=value; } }

        #endregion
        #region Fields

        /// <summary>
        /// Elements absent from the XML leave these defaults: an empty paper id, High quality and
        /// the Image level.
        /// </summary>
        private Guid _paperId = Guid.Empty;
        private CnQuality _quality = CnQuality.High;
        private CnOptimizedLevel _optimizedLevel = CnOptimizedLevel.Image;

        /// <summary>
        /// Table names default to empty strings rather than null.
        /// </summary>
        private String _tableInGamma = String.Empty;
        private String _tableCsc = String.Empty;
        private String _tableOutGamma = String.Empty;
        private String _tableRes = String.Empty;
        private String _tableEd = String.Empty;
        private String _tableIndex = String.Empty;

        #endregion
    }
}
